/*
 * Loads and instantiates the GuideMediator prefab, places its RectTransform on the top layer and
 * registers its GuideMediator, which then registers each step child, before the base init runs.
 */
using Newtonsoft.Json;
using RSG;
using UnityEngine;

public class GuideSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var handle = app.assetSystem.LoadGameObject("Guide/Prefabs/GuideMediator");
        handle = GameObject.Instantiate(handle);
        app.layerSystem.addToTopLayer(handle.GetComponent<RectTransform>());
        AddMediator(handle.GetComponent<GuideMediator>());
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
