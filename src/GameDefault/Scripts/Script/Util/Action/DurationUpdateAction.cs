/*
 * Per-frame timed action: execute runs on every frameUpdate until completion, including the last
 * one, then complete runs once; duration 0.5 with deltas of 0.25 calls execute twice.
 */
using UnityEngine;


public class DurationUpdateAction : BaseAction
{
    public DurationUpdateAction()
    {
        isComplete = false;
    }
    public float duration=0;

    public override void frameUpdate(float delta)
    {
        if (!isComplete)
        {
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
