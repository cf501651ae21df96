/*
 * Spawns the GM view prefab on the top layer and adds its GMMediator during init. Start and stop
 * only defer to the base class.
 */
using System;
using RSG;
using UnityEngine;

public class GMSystem : BaseSystem
{
    public override IPromise DoInit()
    {

        GameObject view = UnityEngine.Object.Instantiate(app.assetSystem.LoadGameObject("GM/Prefabs/GMView"));
        app.layerSystem.addToTopLayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<GMMediator>());

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
