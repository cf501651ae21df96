/*
 * Registers the FxMediator found on the scene object named FxRoot with this system during DoInit.
 * Both update methods are empty, so all effect handling happens in that mediator.
 */
using RSG;
using UnityEngine;

public class FxSystem : BaseSystem, UpdateAble
{
    BattleData _battleData;
    public override IPromise DoInit()
    {
        _battleData = stageData as BattleData;
        FxMediator fxMediator = GameObject.Find("FxRoot").GetComponent<FxMediator>();
        AddMediator(fxMediator);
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
