/*
 * Adds the IndicateMediator found on the IndicateRoot scene object to this system during DoInit.
 * The frame and second update methods do nothing, so skill indication runs entirely through that
 * mediator's event handler.
 */
using RSG;
using UnityEngine;

public class IndicateSystem : BaseSystem, UpdateAble
{
    BattleData _battleData;
    public override IPromise DoInit()
    {
        _battleData = stageData as BattleData;
        IndicateMediator indicateMediator = GameObject.Find("IndicateRoot").GetComponent<IndicateMediator>();
        AddMediator(indicateMediator);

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

    public void frameUpdate(float delta)
    {

    }
    public void secondUpdate()
    {

    }
}
