/*
 * Battle system for boxes. On init it finds the scene object named BoxRoot and registers its
 * BoxMediator; start and stop defer to BaseSystem.
 */
using UnityEngine;
using RSG;

public class BoxSystem : BaseSystem
{
    BattleData battleData;
    float time;
    float reviveTime;
    int maxReviveCount;

    public override IPromise DoInit()
    {
        battleData = stageData as BattleData;
        BoxMediator mediator = GameObject.Find("BoxRoot").GetComponent<BoxMediator>();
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
}
