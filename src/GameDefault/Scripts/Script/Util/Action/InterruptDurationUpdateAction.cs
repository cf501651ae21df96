/*
 * Cancellable per-frame action: unlike its base it calls execute on every frame until completion
 * and never sets isStart, then runs complete once when duration reaches zero; both hooks here are
 * empty.
 */
using UnityEngine;

public class InterruptDurationUpdateAction : InterruptDurationAction
{
    public InterruptDurationUpdateAction()
    {
        isComplete = false;
    }
    public override void frameUpdate(float delta)
    {
        if (isInterrupt)
        {
            return;
        }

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

    public override void execute()
    {
    }

    public override void complete()
    {
    }
}
