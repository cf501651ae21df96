/*
 * A MonoBehaviour view. The owning system sets its app, stage and system before DoInit, and
 * stageData and systemData read through those references. Listeners added with regist are all
 * dropped in DoStop, so overrides must call base.DoStop to release them.
 */
using System;
using RSG;
using UnityEngine;

/// <summary>
/// 视图基类：由 BaseSystem.AddMediator 加入，app/stage/system 随之设置。
/// 通过 regist/unregist 监听的数据在 DoStop 时全部注销。
/// </summary>
public class BaseMediator : MonoBehaviour
{
    //属性而非字段：场景占位对象不会按字段填充它们
    public GameApp app { get; internal set; }

    public BaseStage stage { get; internal set; }

    public BaseSystem system { get; internal set; }

    private RegistDataInfo _registDataInfo = new RegistDataInfo();

    /// <summary>
    /// Null while not attached to a stage; systemData behaves the same way for system.
    /// </summary>
    public IData stageData
    {
        get
        {
            return stage != null ? stage.stageData : null;
        }
    }

    public IData systemData
    {
        get
        {
            return system != null ? system.systemData : null;
        }
    }

    /// <summary>
    /// 初始化视图
    /// </summary>
    /// <returns>异步控制器</returns>
    public virtual IPromise DoInit()
    {
        return Promise.Resolved();
    }

    /// <summary>
    /// 启动视图
    /// </summary>
    /// <returns>异步控制器</returns>
    public virtual IPromise DoStart()
    {
        return Promise.Resolved();
    }

    /// <summary>
    /// 停止视图：注销所有数据监听
    /// </summary>
    /// <returns>异步控制器</returns>
    public virtual IPromise DoStop()
    {
        _registDataInfo.clearRegist();
        // A fresh instance lets the mediator regist again if it is started once more.
        _registDataInfo = new RegistDataInfo();
        return Promise.Resolved();
    }

    public void regist(IData data, string key, Action<object[]> handler)
    {
        _registDataInfo.regist(data, key, handler);
    }

    public void unregist(IData data, string key, Action<object[]> handler)
    {
        _registDataInfo.unregist(data, key, handler);
    }
}
