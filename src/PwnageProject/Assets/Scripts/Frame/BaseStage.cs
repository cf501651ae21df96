/*
 * Keeps an ordered list of BaseSystem objects and drives their lifecycle. AddSystem wires app and
 * stage in, sets the system data and calls DoInit, and starts the system at once if the stage has
 * already started. DoStart starts systems in add order, and DoStop stops and removes them newest
 * first. The returned promises resolve immediately, and the systems' own promises are not awaited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景业务基类：管理一组 BaseSystem。
/// 在 DoInit 中加入的系统随场景的 DoStart 一起开始；场景开始后加入的系统立即开始。
/// </summary>
public class BaseStage
{
    public GameApp app;

    public IData stageData;

    private List<BaseSystem> _systems = new List<BaseSystem>();

    private bool _isStart = false;

    /// <summary>
    /// 初始化业务
    /// </summary>
    /// <returns>异步控制器</returns>
    public virtual IPromise DoInit()
    {
        return Promise.Resolved();
    }

    /// <summary>
    /// 开始业务：依加入顺序开始所有系统
    /// </summary>
    /// <returns>异步控制器</returns>
    public virtual IPromise DoStart()
    {
        // Set before the loop so that a system added during another system's DoStart is started by
        // AddSystem. It is missing from the snapshot, so it does not start twice.
        _isStart = true;
        BaseSystem[] systems = _systems.ToArray();
        for (int i = 0; i < systems.Length; i++)
        {
            if (_systems.Contains(systems[i]))
            {
                systems[i].DoStart();
            }
        }
        return Promise.Resolved();
    }

    /// <summary>
    /// 关闭业务：停止所有系统
    /// </summary>
    /// <returns>异步控制器</returns>
    public virtual IPromise DoStop()
    {
        _isStart = false;
        // Each system is removed before its DoStop, so a nested RemoveBean does not stop it twice.
        // The bounds check covers DoStop calls that remove other systems and shrink the list.
        for (int i = _systems.Count - 1; i >= 0; i--)
        {
            if (i >= _systems.Count)
            {
                continue;
            }
            BaseSystem system = _systems[i];
            _systems.RemoveAt(i);
            system.DoStop();
        }
        return Promise.Resolved();
    }

    /// <summary>
    /// 加入系统，data[0] 作为系统数据
    /// </summary>
    public void AddSystem(BaseSystem system, params IData[] data)
    {
        system.app = app;
        system.stage = this;
        // Only data[0] becomes the system data; extra arguments are ignored, and an empty call
        // leaves the data unset.
        if (data != null && data.Length > 0)
        {
            system.AddSystemData(data[0]);
        }
        _systems.Add(system);
        system.DoInit();
        // DoInit may remove the system again, so it starts only if it is still listed.
        if (_isStart && _systems.Contains(system))
        {
            system.DoStart();
        }
    }

    /// <summary>
    /// 移除并停止系统（已移除的忽略）
    /// </summary>
    public void RemoveBean(BaseSystem system)
    {
        if (_systems.Remove(system))
        {
            system.DoStop();
        }
    }

    /// <summary>
    /// Returns the first system in add order that is T or a subclass of it, or null when none
    /// matches.
    /// </summary>
    public T GetBean<T>() where T : BaseSystem
    {
        for (int i = 0; i < _systems.Count; i++)
        {
            if (_systems[i] is T)
            {
                return (T)_systems[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 异步加载场景，progress 汇报进度，complete 在加载完成后调用
    /// </summary>
    protected IEnumerator LoadScene(string scene, Action<float> progress, Action complete)
    {
        // Progress is sent once per frame, then 1f after loading finishes. Nothing runs unless a
        // caller, such as StartCoroutine, drives this iterator.
        AsyncOperation async = SceneManager.LoadSceneAsync(scene);
        while (!async.isDone)
        {
            if (progress != null) progress(async.progress);
            yield return null;
        }
        if (progress != null) progress(1f);
        if (complete != null) complete();
    }
}
