/*
 * Runs plain actions side by side: frameUpdate walks backwards, updating incomplete actions and
 * removing complete ones on a later pass. clean marks every queued action complete before
 * clearing, so other holders of those objects see them as done.
 */
using System.Collections.Generic;

public class ParallelQueue : UpdateAble
{
    protected List<BaseAction> actionList = new List<BaseAction>();


    public virtual void frameUpdate(float delta)
    {
        for (int i = actionList.Count - 1; i >= 0; i--)
        {
            BaseAction act = actionList[i];
            if (!act.isComplete)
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

    public virtual void addAction(BaseAction action)
    {
        actionList.Add(action);
    }

    public virtual void clean()
    {
        for (int i = actionList.Count - 1; i >= 0; i--)
        {
            actionList[i].isComplete = true;
        }
        actionList.Clear();
    }
}
