
/*
 * Acts as a timed placeholder: it only counts its duration down and flags completion at zero or
 * below, so duration must start positive or the action never finishes.
 */
using UnityEngine;

public class KeepPosAction : InterruptDurationAction
{
    private TransformEntity target;

    public KeepPosAction(TransformEntity entity)
    {
        target = entity;
    }

    public override void frameUpdate(float delta)
    {
        if (duration > 0)
        {
            duration -= delta;
            if (duration <= 0)
            {
                isComplete = true;
            }
        }
    }

    public override void Interrupt()
    {
        base.Interrupt();
    }
}
