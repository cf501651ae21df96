
/*
 * Plays the victory sequence for one battle entity. On the first frame it clears statuses, queued
 * actions and the behavior tree and turns the entity to face negative z. After 0.1 s it sets the
 * Victory motion, and when duration expires it resets the motion and switches the battle to
 * settlement.
 */
using UnityEngine;

public class PlayWinAction : InterruptDurationAction
{
    private BattleData battleData;
    private BattleEntity target;
    private float time;
    private RoleStatusComponent statusComponent;
    private MotionComponent motionComponent;

    public PlayWinAction(BattleData battleData, BaseEntity entity, float duration)
    {
        canInterrupt = false;
        // The entity must be a BattleEntity; otherwise target is null and the component lookups
        // below throw.
        target = entity as BattleEntity;
        this.battleData = battleData;
        this.duration = duration;
        statusComponent = target.GetComponent<RoleStatusComponent>();
        motionComponent = target.GetComponent<MotionComponent>();
    }

    public override void frameUpdate(float delta)
    {
        if (!isStart)
        {
            isStart = true;
            execute();
        }

        duration -= delta;

        time += delta;
        // Setting time to -9999 pushes it so far negative that the Victory motion is set once for
        // any realistic duration.
        if (time >= 0.1f)
        {
            time = -9999;
            motionComponent.motion = MotionState.Victory;
            motionComponent.commit();
        }

        // Duration keeps falling after reaching zero, so the isComplete guard keeps complete from
        // running again.
        if (isComplete == false && duration <= 0)
        {
            isComplete = true;
            complete();
        }
    }

    public override void execute()
    {
        statusComponent.cleanAll();
        target.CleanAction();
        target.behaviorTree = null;
        var moveComponent = target.GetComponent<MoveComponent>();
        moveComponent.rotateDirection = new Vector3(0.0f, 0.0f, -1.0f);
        moveComponent.commit();
    }

    public override void complete()
    {
        motionComponent.motion = MotionState.None;
        motionComponent.commit();
        // Shows the settlement screen and moves the battle out of its current state.
        battleData.ShowSettlement = true;
        battleData.state = GameState.Settlement;
        battleData.commit();
    }
}
