/*
 * Adds the PropMediator found on the PropRoot scene object to this system during DoInit. Both
 * update methods are empty, so prop behaviour lives in that mediator and its PropItemMediators.
 */
using RSG;
using UnityEngine;

public class PropSystem : BaseSystem, UpdateAble
{
    BattleData _battleData;
    public override IPromise DoInit()
    {
        _battleData = stageData as BattleData;
        PropMediator propMediator = GameObject.Find("PropRoot").GetComponent<PropMediator>();
        AddMediator(propMediator);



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
