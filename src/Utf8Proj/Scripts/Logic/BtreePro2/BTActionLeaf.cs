/// <summary>
/// 行为树的叶子节点(具体动作)
/// 第一次执行调用 onEnter，之后每帧 onExecute，执行完毕调用 onExit(Completed)；
/// 执行中被打断调用 onExit(Transition)
/// </summary>
public abstract class BTActionLeaf : BTAction
{
    /// <summary>
    /// Per-work-data flag that pairs each onEnter with exactly one onExit.
    /// </summary>
    private class Context
    {
        //已经 onEnter，离开时要 onExit
        public bool entered;
    }

    public BTActionLeaf(string name) : base(name)
    {
    }

    /// <summary>
    /// Sealed so subclasses use the hooks instead. A leaf that returns Executing twice and then
    /// Completed gets one onEnter, three onExecute calls and one onExit with Completed.
    /// </summary>
    protected sealed override int onUpdate(BTWorkData wData)
    {
        Context context = GetContext<Context>(wData);
        if (!context.entered)
        {
            context.entered = true;
            onEnter(wData);
        }
        int runningStatus = onExecute(wData);
        if (BTRunningStatus.IsFinished(runningStatus))
        {
            // Cleared before onExit so the next Update starts a fresh run with onEnter again.
            context.entered = false;
            onExit(wData, runningStatus);
        }
        return runningStatus;
    }

    protected sealed override void onTransition(BTWorkData wData)
    {
        Context context = GetContext<Context>(wData);
        // Interrupting a leaf that never entered, or that has already finished, calls no onExit.
        if (context.entered)
        {
            context.entered = false;
            onExit(wData, BTRunningStatus.Transition);
        }
    }

    protected virtual void onEnter(BTWorkData wData)
    {
    }

    protected virtual int onExecute(BTWorkData wData)
    {
        return BTRunningStatus.Completed;
    }

    protected virtual void onExit(BTWorkData wData, int runningStatus)
    {
    }
}
