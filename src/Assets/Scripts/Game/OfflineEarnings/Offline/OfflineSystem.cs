/*
 * Builds the offline earnings panel: DoInit instantiates its prefab, puts it on the UI layer and
 * registers its OfflineMediator before the base init runs; start and stop add nothing.
 */
using RSG;
using UnityEngine;

public class OfflineSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject gameObject = (GameObject)Object.Instantiate(app.assetSystem.LoadGameObject("OfflineEarnings/Prefabs/OfflineEarings"));
        app.layerSystem.addToUILayer(gameObject.GetComponent<RectTransform>());
        AddMediator(gameObject.GetComponent<OfflineMediator>());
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
