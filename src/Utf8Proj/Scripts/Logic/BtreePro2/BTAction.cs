/*
 * Base behaviour tree node. A node holds only its tree shape and precondition; per-run state lives
 * in a BTWorkData keyed by the node's id, so one node can run against several work data objects.
 * Evaluate checks the precondition and then the node's own test, Update runs one step, and
 * Transition lets a parent interrupt it.
 */
using System.Collections.Generic;

/// <summary>
/// 行为树节点
/// 每帧先 Evaluate，满足就 Update，不满足就 Transition
/// </summary>
public abstract class BTAction
{
    private static int _nextId;

    //节点编号，用来在工作数据里找到本节点的运行状态
    protected readonly int id;
    public string name;
    protected List<BTAction> children = new List<BTAction>();
    private BTPrecondition _precondition;

    public BTAction(string name)
    {
        this.name = name;
        // Ids come from a counter shared by all nodes, so the first node built gets 1 and no two
        // nodes share an id.
        id = ++_nextId;
    }

    public BTAction SetPrecondition(BTPrecondition precondition)
    {
        _precondition = precondition;
        return this;
    }

    public BTAction AddChild(BTAction action)
    {
        children.Add(action);
        return this;
    }

    /// <summary>
    /// 当前能否执行本节点
    /// </summary>
    public bool Evaluate(BTWorkData wData)
    {
        // A false precondition short-circuits, so onEvaluate and any child evaluation it does are
        // skipped.
        return (_precondition == null || _precondition.IsTrue(wData)) && onEvaluate(wData);
    }

    /// <summary>
    /// 执行一帧，返回 BTRunningStatus
    /// </summary>
    public int Update(BTWorkData wData)
    {
        return onUpdate(wData);
    }

    /// <summary>
    /// 离开本节点(被打断)，清理运行状态
    /// </summary>
    public void Transition(BTWorkData wData)
    {
        onTransition(wData);
    }

    protected virtual bool onEvaluate(BTWorkData wData)
    {
        return true;
    }

    protected virtual int onUpdate(BTWorkData wData)
    {
        return BTRunningStatus.Completed;
    }

    protected virtual void onTransition(BTWorkData wData)
    {
    }

    protected T GetContext<T>(BTWorkData wData) where T : class, new()
    {
        return wData.GetContext<T>(id);
    }

    protected bool IsIndexValid(int index)
    {
        return index >= 0 && index < children.Count;
    }
}
