/*
 * Mediator for the flying box itself. FlightBoxMediator calls OnActionOver by name ten seconds
 * after showing the box, and OnActionOver flags and commits start-update-time, which hides the box
 * and restarts the countdown.
 */
using RSG;
using UnityEngine;

public class FlightBox : BaseMediator
{
    private FlightBoxData flightBoxData;

    public override IPromise DoInit()
    {
        flightBoxData = systemData as FlightBoxData;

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

    public void OnActionOver()
    {
        flightBoxData.StartUpdateTime();
        flightBoxData.commit();
    }
}
