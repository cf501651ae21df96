/// <summary>
/// 顺序节点
/// 依次执行子节点，一个执行完毕再执行下一个，全部执行完毕才算完毕
/// </summary>
public class BTActionSequence : BTAction
{
    private class Context
    {
        //正在执行的子节点
        public int currentSelectedIndex = -1;
    }

    public BTActionSequence(string name) : base(name)
    {
    }

    protected override bool onEvaluate(BTWorkData wData)
    {
        Context context = GetContext<Context>(wData);
        // Only the running child is evaluated, or the first child when none is running, so a
        // sequence with no children never passes.
        int index = IsIndexValid(context.currentSelectedIndex) ? context.currentSelectedIndex : 0;
        if (IsIndexValid(index) && children[index].Evaluate(wData))
        {
            context.currentSelectedIndex = index;
            return true;
        }
        return false;
    }

    protected override int onUpdate(BTWorkData wData)
    {
        Context context = GetContext<Context>(wData);
        // Reached only if Update runs without a passing Evaluate, since Evaluate is what sets the
        // index.
        if (!IsIndexValid(context.currentSelectedIndex))
        {
            return BTRunningStatus.Completed;
        }
        int runningStatus = children[context.currentSelectedIndex].Update(wData);
        if (BTRunningStatus.IsFinished(runningStatus))
        {
            // With three children, finishing child 0 or 1 moves on and reports Executing.
            // Finishing child 2 resets the index to -1 and returns child 2's own status as the
            // sequence result.
            context.currentSelectedIndex++;
            if (IsIndexValid(context.currentSelectedIndex))
            {
                runningStatus = BTRunningStatus.Executing;
            }
            else
            {
                context.currentSelectedIndex = -1;
            }
        }
        return runningStatus;
    }

    protected override void onTransition(BTWorkData wData)
    {
        Context context = GetContext<Context>(wData);
        if (IsIndexValid(context.currentSelectedIndex))
        {
            children[context.currentSelectedIndex].Transition(wData);
        }
        // Interrupting restarts the sequence from child 0 on its next evaluation.
        context.currentSelectedIndex = -1;
    }
}
