/*
 * Cancellable timed action: after an interrupt frameUpdate does nothing; otherwise the first call
 * runs execute, duration counts down and complete runs once at zero, so an interrupt before the
 * first frame means execute never runs.
 */
using UnityEngine;
public class InterruptDurationAction : InterruptAction
{
    public InterruptDurationAction()
    {
        base.clear();
    }
    public float duration = 0;
    public override void frameUpdate(float delta)
    {
        if (isInterrupt)
        {
            return;
        }
        if (!isStart)
        {
            isStart = true;
            execute();
        }
        duration -= delta;
        if (!isComplete && duration <= 0)
        {
            isComplete = true;
            complete();
        }
    }

    public virtual void execute()
    {
    }

    public virtual void complete()
    {
    }
}
