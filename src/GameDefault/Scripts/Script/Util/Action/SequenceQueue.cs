/*
 * Runs actions one at a time in insertion order: frameUpdate updates the head until it is
 * complete, then removes it and recurses so the next head gets the same delta that frame. clean
 * empties the list but leaves current set until the next frameUpdate nulls it.
 */
using System.Collections.Generic;

public class SequenceQueue : UpdateAble
{
    public BaseAction current;


    protected List<BaseAction> actionList = new List<BaseAction>();

    public virtual void frameUpdate(float delta)
    {
        if (actionList.Count > 0)
        {
            current = actionList[0];
            if (!current.isComplete)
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

    public virtual void addAction(BaseAction action)
    {
        actionList.Add(action);
    }

    public void clean()
    {
        actionList.Clear();
    }

}
