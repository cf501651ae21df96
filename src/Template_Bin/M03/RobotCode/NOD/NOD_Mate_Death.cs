/*
 * Death action for a teammate: on entry it stops all movement, then counts down a respawn delay
 * each frame and revives the player once that delay expires.
 */
using UnityEngine;
public class NOD_Mate_Death : BTActionLeaf
{
    
    public NOD_Mate_Death(string name) : base(name) { }

    protected override void onEnter(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();
        MoveComponent moveComponent = workingData.player.GetComponent<MoveComponent>();
        moveComponent.path.ClearCorners();
        moveComponent.nextPathIndex = 0;
        moveComponent.commit();

        var status = workingData.player.GetComponent<RoleStatusComponent>();
        status.isMove = 0;
        status.commit();
        var attrLocalComponent = workingData.player.GetComponent<CurrentAttributeComponent>();
        // The delay grows with deaths: DeadCount 3 gives 15 seconds, and DeadCount 0 gives 0, so
        // the revive happens on the first tick.
        workingData.dieTime = attrLocalComponent.DeadCount * 5;
    }

    protected override int onExecute(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();
        workingData.dieTime -= Time.deltaTime;
        workingData.disappearTimer -= Time.deltaTime;
        if (workingData.dieTime <= 0) {
            workingData.player.revive(workingData.battleData, workingData.app);
        }
        // Always reports Executing, so leaving this node depends on the tree's preconditions
        // changing.
        return BTRunningStatus.Executing;
    }

    protected override void onExit(BTWorkData wData, int runningStatus)
    {
  
    }
}
