/*
 * Base for observable data: subclasses queue named changes with changeProperty, and commit later
 * delivers them in queue order to the handlers registered for each name. The handler table and the
 * queue are each created on first use, so an object that is never registered to or changed creates
 * neither.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 数据基类：changeProperty 缓存变化事件，commit 时按先后顺序派发给监听者。
/// 监听者与待派发事件都是私有字段，不会被 Newtonsoft 序列化。
/// </summary>
public class IData
{
    private Dictionary<string, List<Action<object[]>>> _handlers;

    private Queue<KeyValuePair<string, object[]>> _changes;

    public void regist(string key, Action<object[]> handler)
    {
        if (_handlers == null)
        {
            _handlers = new Dictionary<string, List<Action<object[]>>>();
        }
        if (!_handlers.ContainsKey(key))
        {
            _handlers.Add(key, new List<Action<object[]>>());
        }
        // The same handler added twice is called twice per change; unregist removes one copy at a
        // time.
        _handlers[key].Add(handler);
    }

    public void unregist(string key, Action<object[]> handler)
    {
        if (_handlers == null || !_handlers.ContainsKey(key))
        {
            return;
        }
        _handlers[key].Remove(handler);
    }

    /// <summary>
    /// 记录一次变化，commit 时派发
    /// </summary>
    protected void changeProperty(string key, params object[] args)
    {
        if (_changes == null)
        {
            _changes = new Queue<KeyValuePair<string, object[]>>();
        }
        _changes.Enqueue(new KeyValuePair<string, object[]>(key, args));
    }

    /// <summary>
    /// 派发所有缓存的变化（先进先出）
    /// </summary>
    public void commit()
    {
        if (_changes == null)
        {
            return;
        }
        // Changes queued by handlers during dispatch are delivered in this same commit, because
        // the loop runs until the queue is empty.
        while (_changes.Count > 0)
        {
            KeyValuePair<string, object[]> change = _changes.Dequeue();
            List<Action<object[]>> handlers;
            // A change with no handlers for its name is dropped, not kept for later listeners.
            if (_handlers == null || !_handlers.TryGetValue(change.Key, out handlers) || handlers.Count == 0)
            {
                continue;
            }
            //派发时监听者可能注册或注销，遍历副本
            Action<object[]>[] copy = handlers.ToArray();
            for (int i = 0; i < copy.Length; i++)
            {
                copy[i].Invoke(change.Value);
            }
        }
    }
}
