
/*
 * Steers an entity toward target: each frame it turns forward around up by at most perFrameAngle
 * degrees, then moves along forward for Time.deltaTime. forward's length acts as the speed, since
 * rotation keeps it unchanged. target must be set before the first update.
 */
using UnityEngine;

public class TraceMoveAction : InterruptDurationUpdateAction
{
    private TransformEntity source;
    public BaseEntity target;
    private MoveComponent moveComponent;
    public float perFrameAngle;

    public TraceMoveAction(TransformEntity entity)
    {
        source = entity;
        moveComponent = source.GetComponent<MoveComponent>();
    }


    public override void frameUpdate(float delta)
    {
        if (duration > 0)
        {
            // Duration drops before moving, so the final frame still takes a step.
            duration -= delta;
            Move();
            if (duration <= 0)
            {
                isComplete = true;
            }
        }
    }

    private void Move()
    {
        //转向追踪
        Vector3 v = target.GetComponent<MoveComponent>().pos - moveComponent.pos;
        // The to-target vector takes forward's own y, so height difference does not skew the
        // horizontal turn.
        v.y = moveComponent.forward.y;
        var r = Utils.AngleSigned(moveComponent.forward, v, Vector3.up);
        // perFrameAngle is a per-call cap not scaled by time; with a cap of 5 and 12° to go, turns
        // are 5, 5, then 2.
        if (Mathf.Abs(r) < perFrameAngle)
        {
            moveComponent.forward = Quaternion.AngleAxis(r, Vector3.up) * moveComponent.forward;
        }
        else
        {
            moveComponent.forward = Quaternion.AngleAxis(r > 0 ? perFrameAngle : -perFrameAngle, Vector3.up) *
                                    moveComponent.forward;
        }

        //向前移动

        moveComponent.pos = moveComponent.pos + moveComponent.forward * Time.deltaTime;
        moveComponent.commit();
    }

    public override void complete()
    {
        base.complete();
    }

    public override void Interrupt()
    {
        base.Interrupt();
    }
}
