/*
 * Opens the shop by loading the ShopUI prefab and putting it on the UI layer. It then registers
 * the prefab's shop, coin effect and diamond effect mediators with this system, and calls
 * ShowScreenInsertion(false) on start.
 */
using UnityEngine;

public class ShopSystem : BaseSystem {

    public override RSG.IPromise DoInit () {

        var go = Instantiate ( app.assetSystem.LoadGameObject("Shop/Prefabs/ShopUI") );

        app.layerSystem.addToUILayer ( go.GetComponent<RectTransform>() );

        AddMediator(go.GetComponent<ShopMediator>());
        BaseMediator mediator = go.GetComponent<CoinEffectMediator>();
        AddMediator(mediator);
        mediator = go.GetComponent<DiamondEffectMediator>();
        AddMediator(mediator);

        return base.DoInit();
    }

    public override RSG.IPromise DoStart() {
        app.adSystem.ShowScreenInsertion(false);
        return base.DoStart();
    }

    public override RSG.IPromise DoStop() {
        return base.DoStop();
    }
}
