/*
 * Runs cancellable actions one at a time in insertion order: frameUpdate updates the head, and
 * when it is complete or interrupted removes it and recurses so the next head gets the same delta.
 * clean interrupts current, empties the list and nulls current.
 */
using System.Collections.Generic;

public class InterruptSequenceQueue : UpdateAble
{
    public InterruptAction current;

    protected List<InterruptAction> actionList = new List<InterruptAction>();

    public virtual void frameUpdate(float delta)
    {
        if (actionList.Count > 0)
        {
            current = actionList[0];
            if (!current.isComplete && !current.isInterrupt)
            {
                current.frameUpdate(delta);
                return;
            }
            else
            {
                actionList.Remove(current);
                frameUpdate(delta);
                return;
            }
        }
        else
        {
            current = null;
        }
    }

    public void secondUpdate()
    {
    }

    public virtual void addAction(InterruptAction action)
    {
        actionList.Add(action);
        // Ticking at once gives a lone new action its first update inside this call; with others
        // queued, the head gets an extra update instead.
        frameUpdate(UnityEngine.Time.deltaTime);
    }

    public void clean()
    {
        if(current != null)
        {
            current.Interrupt();
        }
        actionList.Clear();
        current = null;
    }
}
