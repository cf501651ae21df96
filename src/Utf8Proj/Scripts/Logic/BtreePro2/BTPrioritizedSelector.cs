/// <summary>
/// 优先选择节点
/// 每帧从头找第一个满足条件的子节点执行，更靠前的子节点满足时打断正在执行的子节点
/// </summary>
public class BTPrioritizedSelector : BTAction
{
    private class Context
    {
        //本帧选中的子节点
        public int currentSelectedIndex = -1;
        //正在执行的子节点
        public int lastSelectedIndex = -1;
    }

    public BTPrioritizedSelector(string name) : base(name)
    {
    }

    /// <summary>
    /// Reset and rescanned from child 0 on each call, so an earlier child that passes always wins.
    /// Update relies on the index chosen here in the same frame.
    /// </summary>
    protected override bool onEvaluate(BTWorkData wData)
    {
        Context context = GetContext<Context>(wData);
        context.currentSelectedIndex = -1;
        for (int i = 0; i < children.Count; i++)
        {
            if (children[i].Evaluate(wData))
            {
                context.currentSelectedIndex = i;
                return true;
            }
        }
        return false;
    }

    protected override int onUpdate(BTWorkData wData)
    {
        Context context = GetContext<Context>(wData);
        // The selection changed: if child 1 is running and child 0 now passes, child 1 gets
        // Transition before child 0 is updated.
        if (context.currentSelectedIndex != context.lastSelectedIndex)
        {
            if (IsIndexValid(context.lastSelectedIndex))
            {
                children[context.lastSelectedIndex].Transition(wData);
            }
            context.lastSelectedIndex = context.currentSelectedIndex;
        }
        // Completed is returned when no valid child is selected.
        int runningStatus = BTRunningStatus.Completed;
        if (IsIndexValid(context.lastSelectedIndex))
        {
            runningStatus = children[context.lastSelectedIndex].Update(wData);
            if (BTRunningStatus.IsFinished(runningStatus))
            {
                // Clearing the running index lets the same child start fresh the next time it is
                // selected, without a Transition call.
                context.lastSelectedIndex = -1;
            }
        }
        return runningStatus;
    }

    protected override void onTransition(BTWorkData wData)
    {
        Context context = GetContext<Context>(wData);
        if (IsIndexValid(context.lastSelectedIndex))
        {
            children[context.lastSelectedIndex].Transition(wData);
        }
        // Interrupting the selector also interrupts its running child.
        context.lastSelectedIndex = -1;
    }
}
