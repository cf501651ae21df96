/// <summary>
/// Opens the bulk-sale window. On init it instantiates the WinBulkSale prefab into the UI layer and
/// registers both its SaleMedaitor and DiamondEffectMediator. On start it calls
/// ShowScreenInsertion(false) before continuing.
/// </summary>
public class SaleSystem : BaseSystem
{
    public override RSG.IPromise DoInit ()
    {
        var salePanel = UnityEngine.GameObject.Instantiate (app.assetSystem.LoadGameObject ("RoleAndEquip/Prefabs/WinBulkSale"));
        app.layerSystem.addToUILayer (salePanel.GetComponent<UnityEngine.RectTransform> ());
        AddMediator (salePanel.GetComponent<SaleMedaitor> ());
        AddMediator (salePanel.GetComponent<DiamondEffectMediator> ());
        return base.DoInit ();
    }

    public override RSG.IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion(false);
        return base.DoStart();
    }

    public override RSG.IPromise DoStop ()
    {
        return base.DoStop ();
    }
}
