/*
 * Opens the support box view: loads its prefab onto the UI layer, registers its
 * SupportBoxMediator, and calls ShowScreenInsertion(false) on start.
 */
using UnityEngine;

public class SupportBoxSystem : BaseSystem {
    public override RSG.IPromise DoInit () {
        var go = Instantiate ( app.assetSystem.LoadGameObject("SupportBox/Prefabs/SupportBoxView") );
        app.layerSystem.addToUILayer ( go.GetComponent<RectTransform> () );

        AddMediator ( go.GetComponent<SupportBoxMediator>() );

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
