/*
 * Action leaf that sends a boss to a nearby point and lets it wander for a few seconds. onEnter
 * tries headings in turn, plans a NavMesh path into the MoveComponent and flags the role as
 * moving. onExecute completes when isMove drops to 0 or patrolTime runs out, and it ticks the
 * shared timers meanwhile. onExit clears the path on completion and may set a wait time.
 */
using UnityEngine;
using System.Collections.Generic;
public class NOD_Boss_Patrol : BTActionLeaf {
    /// <summary>
    /// Heading offsets in degrees relative to the current forward direction; they are passed to
    /// Utils.randomList on each entry.
    /// </summary>
    private List<int> PatrolAngle;
    public NOD_Boss_Patrol(string name) : base(name) {                                  
        PatrolAngle = new List<int>(){
            0, -90, 90, 180
        };
    }
    protected override void onEnter(BTWorkData wData) {
        var workingData = wData.As<AIEntityWorkingData>();
        var moveComponent = workingData.player.GetComponent<MoveComponent>();
        var tar = Vector3.zero;

        Utils.randomList(PatrolAngle);
        for (int i = 0; i < PatrolAngle.Count; i++) {
            // Rotates forward about the vertical axis by the offset, so an offset of 180 points
            // straight back.
            var dir = Quaternion.AngleAxis(PatrolAngle[i], Vector3.up) * moveComponent.forward; ;
            // Target distance comes from Utils.CountRoundRandom with bounds 8 and 15.
            tar = moveComponent.pos + dir * Utils.CountRoundRandom(8,15);

            if (workingData.battleData.entityComponent.isInSafeArea(tar)) {
                UnityEngine.AI.NavMesh.CalculatePath(moveComponent.pos, tar, -1, moveComponent.path);
                // Stops at the first target in the safe area with a complete path; if none
                // qualifies, the path from the last CalculatePath call stays in the MoveComponent.
                if (moveComponent.path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete) {
                    break;
                }
            }
        }
        // Movement starts only when the path has corners: nextPathIndex resets to the first
        // corner, and isMove = 1 is what onExecute watches.
        if(moveComponent.path.corners.Length > 0) {
            moveComponent.nextPathIndex = 0;
            moveComponent.commit();

            var status = workingData.player.GetComponent<RoleStatusComponent>();
            status.isMove = 1;
            status.commit();
        }
        // The patrol duration is drawn whether or not a path was found.
        workingData.patrolTime = Utils.CountRoundRandom(3,4);                 
    }

    protected override int onExecute(BTWorkData wData) {
        var workingData = wData.As<AIEntityWorkingData>();
        //没有移动完成
        if (workingData.player.GetComponent<RoleStatusComponent>().isMove == 0) return BTRunningStatus.Completed;    

        // Timers shared with other nodes count down by frame time only while this node is
        // executing.
        workingData.SearchCd -= Time.deltaTime;

        workingData.patrolTime -= Time.deltaTime;
        //技能释放时间
        workingData.skillTime -= Time.deltaTime;
        //攻击状态过期时间
        workingData.attackingTime -= Time.deltaTime;
        //游荡时间到了，执行下一个
        if (workingData.patrolTime <= 0) return BTRunningStatus.Completed;

        return BTRunningStatus.Executing;
    }

    protected override void onExit(BTWorkData wData, int runningStatus) {

        if (runningStatus == BTRunningStatus.Completed) {
            var workingData = wData.As<AIEntityWorkingData>();
            MoveComponent moveComponent = workingData.player.GetComponent<MoveComponent>();
            moveComponent.path.ClearCorners();
            moveComponent.nextPathIndex = 0;
            // A wait time is set only when MustFightCount is below the map's enemyCount, which
            // makes CON_Wait true on later ticks.
            if (workingData.player.aIConfig.MustFightCount < workingData.battleData.mapInfo.enemyCount)
                workingData.waitTime = Utils.CountRoundRandom(0, workingData.player.aIConfig.PatrolWaitTime);
        }
    }
}
