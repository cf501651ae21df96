/*
 * Instantiates the IAPView prefab, places its RectTransform on the UI layer and registers its
 * IAPMediator before the base init. Start and stop add nothing to the base behavior.
 */
using RSG;
using UnityEngine;

public class IAPSystem : BaseSystem
{
    public override IPromise DoInit()
    {
       var handle = GameObject.Instantiate(app.assetSystem.LoadGameObject("IAP/Prefabs/IAPView"));
            app.layerSystem.addToUILayer(handle.GetComponent<RectTransform>());
            AddMediator(handle.GetComponent<IAPMediator>());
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
