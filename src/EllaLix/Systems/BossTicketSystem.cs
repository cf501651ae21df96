/*
 * Opens the boss ticket panel. DoInit instantiates its prefab on the UI layer and registers the
 * BossTicketMediator, and DoStart calls ShowScreenInsertion(false) before the base start.
 */
using UnityEngine;
using RSG;

public class BossTicketSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var uiObj = GameObject.Instantiate(app.assetSystem.LoadGameObject("BossTicket/Prefabs/BossTicketView"));
        app.layerSystem.addToUILayer(uiObj.GetComponent<RectTransform>());
        AddMediator(uiObj.GetComponent<BossTicketMediator>());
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
