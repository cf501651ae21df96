/*
 * Finds the RoleMediator on the scene object named "RoleRoot" and registers it during DoInit; its
 * per-frame and per-second updates do nothing.
 */
using RSG;
using UnityEngine;
using UnityEngine.AI;
using UObject = UnityEngine.Object;

public class RoleSystem : BaseSystem, UpdateAble
{
    private BattleData _battleData;

    public override IPromise DoInit()
    {
        _battleData = stageData as BattleData;
        // The scene must hold an active "RoleRoot" object with a RoleMediator, since
        // GameObject.Find skips inactive objects.
        RoleMediator roleMediator = GameObject.Find("RoleRoot").GetComponent<RoleMediator>();
        AddMediator(roleMediator);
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
