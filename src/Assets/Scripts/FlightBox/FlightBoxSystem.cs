/*
 * Registers a new FlightBoxData before spawning the flight box prefab on the UI layer and adding
 * its FlightBoxMediator, whose init casts systemData to FlightBoxData. Start also requests an
 * interstitial with false.
 */
using System;
using RSG;
using UnityEngine;

public class FlightBoxSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        AddSystemData(new FlightBoxData());

        var view = UnityEngine.Object.Instantiate(app.assetSystem.LoadGameObject("FlightBox/Prefabs/FlightBox"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<FlightBoxMediator>());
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
