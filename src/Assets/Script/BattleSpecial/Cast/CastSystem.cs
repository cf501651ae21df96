/*
 * Battle system for casts. On init it takes the CastMediator from the scene object named ModelRoot
 * and registers it; start and stop defer to BaseSystem.
 */
using RSG;
using UnityEngine;

public class CastSystem : BaseSystem, UpdateAble
{
    private BattleData _battleData;

    public override IPromise DoInit()
    {
        _battleData = stageData as BattleData;
        // An object named ModelRoot with a CastMediator must exist in the scene before DoInit
        // runs.
        CastMediator mediator = GameObject.Find("ModelRoot").GetComponent<CastMediator>();
        AddMediator(mediator);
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
