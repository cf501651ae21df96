/*
 * Preconditions are boolean tests on a BTWorkData that gate a node in BTAction.Evaluate. The
 * composite forms combine child tests, and AddChild returns the composite so calls can be chained.
 */
using System.Collections.Generic;

/// <summary>
/// 行为树节点的前提条件
/// </summary>
public abstract class BTPrecondition
{
    public abstract bool IsTrue(BTWorkData wData);
}

/// <summary>
/// 由多个条件组合成的条件
/// </summary>
public abstract class BTPreconditionComposite : BTPrecondition
{
    protected List<BTPrecondition> children = new List<BTPrecondition>();

    public BTPreconditionComposite AddChild(BTPrecondition precondition)
    {
        children.Add(precondition);
        return this;
    }
}

/// <summary>
/// 所有子条件都满足
/// </summary>
public class BTPreconditionAND : BTPreconditionComposite
{
    public override bool IsTrue(BTWorkData wData)
    {
        // Stops at the first false child; with no children, the result is true.
        foreach (BTPrecondition precondition in children)
        {
            if (!precondition.IsTrue(wData))
            {
                return false;
            }
        }
        return true;
    }
}

/// <summary>
/// 任意一个子条件满足
/// </summary>
public class BTPreconditionOR : BTPreconditionComposite
{
    public override bool IsTrue(BTWorkData wData)
    {
        // Stops at the first true child; with no children, the result is false.
        foreach (BTPrecondition precondition in children)
        {
            if (precondition.IsTrue(wData))
            {
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// 子条件取反
/// </summary>
public class BTPreconditionNOT : BTPreconditionComposite
{
    public override bool IsTrue(BTWorkData wData)
    {
        // Reads only the first child. An empty list makes the indexer throw, and any further
        // children are ignored.
        return !children[0].IsTrue(wData);
    }
}

/// <summary>
/// 没有条件，总是满足
/// </summary>
public class BTPreconditionNone : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        return true;
    }
}
