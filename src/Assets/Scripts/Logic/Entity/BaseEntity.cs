/*
 * Each entity gets a new 32-hex-digit Guid string with no hyphens as unique. The private setter
 * leaves that value settable only by this class or by Json.NET through JsonProperty. AddAction
 * skips an action that is already in actionQueue. frameUpdate advances the queue and CleanAction
 * interrupts it. die only raises DIE for listeners.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

// 实体基类: 组件容器 + 动作队列
// 组件按类型存取, 同一个组件实例可以挂在多个实体上(战斗里的公共组件, 子弹借用发射源的组件)
// 实体不负责更新组件, 由各自的实体/系统显式调用
public class BaseEntity : IData
{
    public const string DIE = "die";

    //唯一标识, 物品/角色存档后还要靠它对上装备
    [JsonProperty]
    public string unique { get; private set; }
    //昵称
    public string nick { get; set; }

    //组件
    private Dictionary<Type, IComp> components = new Dictionary<Type, IComp>();
    //可复用的动作
    protected List<InterruptAction> actionPools = new List<InterruptAction>();
    //正在执行的动作
    protected InterruptParallelQueue actionQueue = new InterruptParallelQueue();

    public BaseEntity()
    {
        unique = Guid.NewGuid().ToString("N");
    }

    public void AddComponent<T>(T comp) where T : IComp
    {
        // Keyed by the type argument T, so adding another component with the same T replaces the
        // earlier one.
        components[typeof(T)] = comp;
    }

    //没有这个组件时返回null
    public T GetComponent<T>() where T : IComp
    {
        IComp comp;
        if (components.TryGetValue(typeof(T), out comp))
        {
            return (T)comp;
        }
        return default(T);
    }

    //从动作池里取出对应类型的动作
    public T GetAction<T>()
    {
        for (int i = 0; i < actionPools.Count; i++)
        {
            if (actionPools[i] is T)
            {
                // T is unconstrained, so the cast goes through object; the first pooled action
                // assignable to T wins.
                return (T)(object)actionPools[i];
            }
        }
        return default(T);
    }

    //开始执行一个动作, 复用的动作还在队列里时不重复添加
    public void AddAction(InterruptAction action)
    {
        if (!actionQueue.actionList.Contains(action))
        {
            actionQueue.addAction(action);
        }
    }

    public virtual void frameUpdate(float delta)
    {
        actionQueue.frameUpdate(delta);
    }

    public virtual void secondUpdate()
    {
    }

    //中止正在执行的动作
    public virtual void CleanAction()
    {
        actionQueue.interrupt();
    }

    public virtual void die()
    {
        changeProperty(DIE);
    }
}
