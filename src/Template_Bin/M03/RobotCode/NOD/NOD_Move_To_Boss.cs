/*
 * Action leaf that walks the player toward the boss. onEnter picks a point just outside the boss
 * radius and plans a NavMesh path there. onExecute completes when movement stops, the boss comes
 * within reach, the player is in a warning zone, or patrolTime runs out. While running it counts
 * down SearchCd and patrolTime; onExit on completion clears the path and may set a wait time.
 */
using UnityEngine;
using System.Collections.Generic;
public class NOD_Move_To_Boss : BTActionLeaf {
    private List<int> PatrolAngle;
    /// <summary>
    /// Filter that ignores source and baseRange and checks only whether the entity is a BoxEntity.
    /// </summary>
    protected static bool IsBoxEntity(BaseEntity source, BaseEntity entity, float baseRange) {
        return entity is BoxEntity;
    }
    public NOD_Move_To_Boss(string name) : base(name) {                                  
        PatrolAngle = new List<int>(){
            0, 30, -30, 60, -60, 90, -90, 120, -120, 150, -150, 180
        };
    }
    protected override void onEnter(BTWorkData wData) {
        var workingData = wData.As<AIEntityWorkingData>();
        var moveComponent = workingData.player.GetComponent<MoveComponent>();
        var bosscomponent=workingData.battleData.bossInfo.GetComponent<MoveComponent>();
        var tar = bosscomponent.pos;

        // The target is drawn with bounds r and r + 1 around the boss position, so r = 2 gives
        // bounds 2 and 3.
        tar = Utils.GetRandomPointInRange(tar, bosscomponent.r, bosscomponent.r+1);

        // Only one path attempt is made, and movement is flagged only when that path has corners.
        UnityEngine.AI.NavMesh.CalculatePath(moveComponent.pos, tar, -1, moveComponent.path);

        if(moveComponent.path.corners.Length > 0) {
            moveComponent.nextPathIndex = 0;
            moveComponent.commit();

            var status = workingData.player.GetComponent<RoleStatusComponent>();
            status.isMove = 1;
            status.commit();
        }
        workingData.patrolTime = Utils.CountRoundRandom(3,4);                 
    }

    protected override int onExecute(BTWorkData wData) {
        var workingData = wData.As<AIEntityWorkingData>();
        var status = workingData.player.GetComponent<RoleStatusComponent>();
        //没有移动完成
        if (status.isMove == 0) return BTRunningStatus.Completed;        


        var bossComponent = workingData.battleData.bossInfo.GetComponent<MoveComponent>();
        var moveComponent = workingData.player.GetComponent<MoveComponent>();
        //Boss在范围里了
        if (bossComponent.IsInRange(moveComponent, bossComponent.r + moveComponent.r))
        {
            // Reach means within the sum of both radii, for example 3 + 1 = 4; isMove is cleared
            // here without a commit call.
            status.isMove = 0;
            return BTRunningStatus.Completed;
        }

        //怪在警戒范围里了
        if (IsInWarn(workingData)) return BTRunningStatus.Completed;

        workingData.SearchCd -= Time.deltaTime;

        workingData.patrolTime -= Time.deltaTime;
        //技能释放时间
        workingData.skillTime -= Time.deltaTime;
        // skillTime and attackingTime are forced to zero after the decrement, so they stay expired
        // while walking to the boss.
        workingData.skillTime = 0;
        //攻击状态过期时间
        workingData.attackingTime -= Time.deltaTime;
        workingData.attackingTime = 0;
        //游荡时间到了，执行下一个
        if (workingData.patrolTime <= 0) return BTRunningStatus.Completed;

        return BTRunningStatus.Executing;
    }

    /// <summary>
    /// Reports whether the closest box lies within MateFindBoxRange of the player.
    /// </summary>
    protected bool IsHaveBox(AIEntityWorkingData thisData)
    {
        BaseEntity entity = thisData.battleData.entityComponent.GetClosestBox(thisData.player, int.MaxValue);

        if (entity != null && thisData.player.GetComponent<MoveComponent>().IsInRange(entity.GetComponent<MoveComponent>(), thisData.MateFindBoxRange))
            return true;
        return false;
    }

    /// <summary>
    /// True when the player's position is inside the warning component's skill range.
    /// </summary>
    protected bool IsInWarn(AIEntityWorkingData thisData)
    {
        return thisData.battleData.warnComponent.isInSkillRange(thisData.player.GetComponent<MoveComponent>());
    }

    protected override void onExit(BTWorkData wData, int runningStatus) {

        if (runningStatus == BTRunningStatus.Completed) {
            var workingData = wData.As<AIEntityWorkingData>();
            MoveComponent moveComponent = workingData.player.GetComponent<MoveComponent>();
            moveComponent.path.ClearCorners();
            moveComponent.nextPathIndex = 0;
            // Same wait rule as patrol: a wait is set only when MustFightCount is below the map's
            // enemyCount.
            if (workingData.player.aIConfig.MustFightCount < workingData.battleData.mapInfo.enemyCount)
                workingData.waitTime = Utils.CountRoundRandom(0, workingData.player.aIConfig.PatrolWaitTime);
        }
    }
}
