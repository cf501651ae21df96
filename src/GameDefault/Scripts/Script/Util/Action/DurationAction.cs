/*
 * Timed action: the first frameUpdate calls execute, then duration counts down and complete runs
 * once at zero; with the default duration of 0 both run on the first frame.
 */
using UnityEngine;


public class DurationAction : BaseAction
{
    public DurationAction()
    {
        base.clear();
    }
    public float duration = 0;
    public override void frameUpdate(float delta)
    {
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

    protected virtual void complete()
    {
    }

}
