/*
 * Plays the same role one level down: it keeps an ordered list of BaseMediator views and wires
 * app, stage and itself into each one added. It then calls the view's DoInit and starts it at once
 * if the system has already started. DoStart starts mediators in add order; DoStop stops and
 * removes them newest first and then drops every data listener this system registered. The stage
 * is set by BaseStage.AddSystem, which must happen before the system adds mediators, or they
 * receive a null stage.
 */
using System;
using System.Collections.Generic;
using RSG;
using UnityEngine;

/// <summary>
/// 系统基类：管理一组 BaseMediator。
/// 在 DoInit 中加入的视图随系统的 DoStart 一起开始；系统开始后加入的视图立即开始。
/// </summary>
public class BaseSystem
{
    public GameApp app;

    public BaseStage stage;

    private IData _systemData;

    private List<BaseMediator> _mediators = new List<BaseMediator>();

    private RegistDataInfo _registDataInfo = new RegistDataInfo();

    private bool _isStart = false;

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
            return _systemData;
        }
    }

    public void AddSystemData(IData data)
    {
        _systemData = data;
    }

    /// <summary>
    /// 业务初始化
    /// </summary>
    /// <returns>Promise异步回调</returns>
    public virtual IPromise DoInit()
    {
        return Promise.Resolved();
    }

    /// <summary>
    /// 业务开始：开始所有已加入的视图
    /// </summary>
    /// <returns>Promise异步回调</returns>
    public virtual IPromise DoStart()
    {
        _isStart = true;
        // A snapshot, because a mediator's DoStart may add or remove mediators. Removed ones are
        // skipped, and added ones were already started by AddMediator.
        BaseMediator[] mediators = _mediators.ToArray();
        for (int i = 0; i < mediators.Length; i++)
        {
            if (_mediators.Contains(mediators[i]))
            {
                mediators[i].DoStart();
            }
        }
        return Promise.Resolved();
    }

    /// <summary>
    /// 业务停止：停止所有视图，注销本系统的数据监听
    /// </summary>
    /// <returns>Promise异步回调</returns>
    public virtual IPromise DoStop()
    {
        _isStart = false;
        // Each mediator is removed before its DoStop, and the bounds check covers a DoStop that
        // removes other mediators.
        for (int i = _mediators.Count - 1; i >= 0; i--)
        {
            if (i >= _mediators.Count)
            {
                continue;
            }
            BaseMediator mediator = _mediators[i];
            _mediators.RemoveAt(i);
            mediator.DoStop();
        }
        // Runs after the mediators stop, so handlers this system registered stay live while they
        // shut down.
        clearRegist();
        return Promise.Resolved();
    }

    /// <summary>
    /// 加入视图
    /// </summary>
    public void AddMediator(BaseMediator mediator)
    {
        mediator.app = app;
        mediator.stage = stage;
        mediator.system = this;
        _mediators.Add(mediator);
        mediator.DoInit();
        if (_isStart && _mediators.Contains(mediator))
        {
            mediator.DoStart();
        }
    }

    /// <summary>
    /// 移除并停止视图（已移除的忽略）
    /// </summary>
    public void RemoveBean(BaseMediator mediator)
    {
        if (_mediators.Remove(mediator))
        {
            mediator.DoStop();
        }
    }

    /// <summary>
    /// Removes each item of the given list without changing the list itself; items already removed
    /// are skipped by RemoveBean.
    /// </summary>
    public void RemoveBeans<T>(List<T> mediators) where T : BaseMediator
    {
        for (int i = 0; i < mediators.Count; i++)
        {
            RemoveBean(mediators[i]);
        }
    }

    public T GetBean<T>() where T : BaseMediator
    {
        for (int i = 0; i < _mediators.Count; i++)
        {
            if (_mediators[i] is T)
            {
                return (T)_mediators[i];
            }
        }
        return null;
    }

    public void regist(IData data, string key, Action<object[]> handler)
    {
        _registDataInfo.regist(data, key, handler);
    }

    public void unregist(IData data, string key, Action<object[]> handler)
    {
        _registDataInfo.unregist(data, key, handler);
    }

    private void clearRegist()
    {
        _registDataInfo.clearRegist();
        // A new instance lets the system regist again after a later restart.
        _registDataInfo = new RegistDataInfo();
    }

    /// <summary>
    /// BaseSystem is not a UnityEngine.Object, so these helpers forward to that class's static
    /// Instantiate and Destroy for subclasses.
    /// </summary>
    protected static GameObject Instantiate(GameObject original)
    {
        return UnityEngine.Object.Instantiate(original);
    }

    protected static void Destroy(UnityEngine.Object obj)
    {
        UnityEngine.Object.Destroy(obj);
    }
}
