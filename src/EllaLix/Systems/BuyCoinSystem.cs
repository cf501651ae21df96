/*
 * Opens the coin purchase panel. DoInit instantiates its prefab on the UI layer and registers the
 * BuyCoinMediator, and DoStart calls ShowScreenInsertion(false) before the base start.
 */
using UnityEngine;
using RSG;

public class BuyCoinSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var buyViewObj = GameObject.Instantiate(app.assetSystem.LoadGameObject("BuyCoin/Prefabs/BuyCoin"));
        app.layerSystem.addToUILayer(buyViewObj.GetComponent<RectTransform>());
        AddMediator(buyViewObj.GetComponent<BuyCoinMediator>());
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion(false);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
