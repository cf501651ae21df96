/*
 * Keeps each entity's per-node run state outside the tree, so nodes stay stateless: GetContext
 * lazily creates one instance per node id and state type, and As casts this data to a subclass.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 行为树的工作数据
/// 每个实体一份，树的节点不保存运行状态，运行状态按节点保存在这里
/// </summary>
public class BTWorkData
{
    //按(节点编号,状态类型)保存
    private Dictionary<(int, Type), object> _contexts = new Dictionary<(int, Type), object>();

    public T As<T>() where T : BTWorkData
    {
        return (T)this;
    }

    /// <summary>
    /// 取出节点在这份数据上的运行状态，没有就新建
    /// </summary>
    public T GetContext<T>(int nodeId) where T : class, new()
    {
        object context;
        // Keying on node id and type lets one node keep several state types independently.
        if (!_contexts.TryGetValue((nodeId, typeof(T)), out context))
        {
            context = new T();
            _contexts.Add((nodeId, typeof(T)), context);
        }
        return (T)context;
    }
}
