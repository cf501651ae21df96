/*
 * Action leaf that flees from a warning zone. It stores the zone's skill range as the target,
 * tries up to 20 random points around the safe area, and walks a NavMesh path to the first point
 * that can be fully reached. onExecute ends when movement stops or escapeTime falls below zero.
 * onExit, on completion, clears the path and the target.
 */
using System.Collections.Generic;
using UnityEngine;
public class NOD_Escape_Range : BTActionLeaf {
    private List<int> EscapeAngle;
    public NOD_Escape_Range(string name) : base(name) {
        EscapeAngle = new List<int>(){0, 30, -30, 60, -60, 90, -90};
    }

    protected override void onEnter(BTWorkData wData) {
        var workingData = wData.As<AIEntityWorkingData>();
        var moveComponent = workingData.player.GetComponent<MoveComponent>();
        // target holds the GetSkillRange result for the player's position until onExit sets it
        // back to null.
        workingData.target = workingData.battleData.warnComponent.GetSkillRange(moveComponent);
        var tar = Vector3.zero;

        for (int i = 0; i < 20; i++) {
            // The centre is Vector3.zero - Vector3.left, which is (1, 0, 0); the inner bound is
            // the safe area's minRadius - 5 and the outer bound its radius.
            tar = Utils.GetRandomPointInRange(Vector3.zero - Vector3.left, workingData.battleData.entityComponent.safeAreaEntity.minRadius - 5f, workingData.battleData.entityComponent.safeAreaEntity.radius);
            UnityEngine.AI.NavMesh.CalculatePath(moveComponent.pos, tar, -1, moveComponent.path);
            // If none of the 20 attempts succeeds, the last calculated path stays and is used when
            // it has corners.
            if (moveComponent.path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete) {
                break;
            }
        }
        if(moveComponent.path.corners.Length > 0) {
            moveComponent.nextPathIndex = 0;
            moveComponent.commit();

            var status = workingData.player.GetComponent<RoleStatusComponent>();
            status.isMove = 1;
            status.commit();
        }
        // The escape time is drawn with bounds 3 and 5; because onExecute tests < 0, the node
        // still runs on a frame where escapeTime is exactly zero.
        workingData.escapeTime = Utils.CountRoundRandom(3,5);        
    }

    protected override int onExecute(BTWorkData wData) {
        var workingData = wData.As<AIEntityWorkingData>();
        //没有移动完成
        if (workingData.player.GetComponent<RoleStatusComponent>().isMove == 0) return BTRunningStatus.Completed;        

        workingData.escapeTime -= Time.deltaTime;
        //逃跑时间到了，执行下一个
        if (workingData.escapeTime < 0) return BTRunningStatus.Completed;

        return BTRunningStatus.Executing;
    }

    protected override void onExit(BTWorkData wData, int runningStatus) {

        if (runningStatus == BTRunningStatus.Completed) {
            var workingData = wData.As<AIEntityWorkingData>();
            MoveComponent moveComponent = workingData.player.GetComponent<MoveComponent>();
            moveComponent.nextPathIndex = 0;
            moveComponent.path.ClearCorners();
            workingData.target = null;
        }
    }
}
