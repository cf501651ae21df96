/*
 * Opens the sign-in panel: loads its prefab, adds it to the UI layer, registers its SignMediator,
 * and calls ShowScreenInsertion(false) on start.
 */
using UnityEngine;

public class SignSystem : BaseSystem {
    public override RSG.IPromise DoInit () {

        var go = Instantiate ( app.assetSystem.LoadGameObject("Sign/Prefabs/Sign" ) );
        app.layerSystem.addToUILayer ( go.GetComponent<RectTransform>() );
        AddMediator ( go.GetComponent<SignMediator> () );

        return base.DoInit ();
    }

    public override RSG.IPromise DoStart () {
         app.adSystem.ShowScreenInsertion(false);

        return base.DoStart ();
    }

    public override RSG.IPromise DoStop () {
        return base.DoStop ();
    }
}
