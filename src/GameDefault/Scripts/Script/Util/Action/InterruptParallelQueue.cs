/*
 * Runs cancellable actions side by side: frameUpdate updates every live action and removes any
 * that are complete or interrupted, so a finished action is dropped on the next pass. interrupt
 * cancels each live action whose canInterrupt is true; clean empties the list without interrupting
 * anything.
 */
using System.Collections.Generic;

public class InterruptParallelQueue : UpdateAble
{
    public List<InterruptAction> actionList = new List<InterruptAction>();


    public virtual void frameUpdate(float delta)
    {
        // Walking from the end means removing the current entry never shifts one still to be
        // visited.
        for (int i = actionList.Count - 1; i >= 0; i--)
        {
            InterruptAction act = actionList[i];
            if (!act.isComplete && !act.isInterrupt)
            {
                act.frameUpdate(delta);
            }
            else
            {
                actionList.Remove(act);
            }
        }
    }

    public void secondUpdate()
    {
    }

    public virtual void addAction(InterruptAction action)
    {
        actionList.Add(action);
    }

    public virtual void interrupt()
    {
        for (int i = actionList.Count - 1; i >= 0; i--)
        {
            InterruptAction act = actionList[i];
            if (act.canInterrupt && !act.isComplete && !act.isInterrupt)
            {
                act.Interrupt();
            }
        }
    }

    public void clean()
    {
        actionList.Clear();
    }
}
