/*
 * Keeps a record of handlers an owner registers on IData objects so all of them can be detached
 * later. regist records the data/key pair and then calls data.regist. unregist drops the record
 * and calls data.unregist. clearRegist calls unregist on each data object for every recorded pair.
 * Only one handler per key per data object is recorded: a repeated key throws before data.regist
 * runs.
 */
using System;
using System.Collections.Generic;


public class RegistDataInfo
{
    protected Dictionary<IData, Dictionary<string, Action<object[]>>> registData = new Dictionary<IData, Dictionary<string, Action<object[]>>>();

    public void regist(IData data, string key, Action<object[]> handler)
    {
        if (data == null)
        {
            throw new Exception("错误的数据 数据为空");
        }
        if(!registData.ContainsKey(data))
        {
            registData.Add(data, new Dictionary<string, Action<object[]>>());
        }
        if(!registData[data].ContainsKey(key))
        {
            registData[data].Add(key, handler);
        }
        else
        {
            throw new Exception("重复添加 " + data + " " + key + " " + handler);
        }
        data.regist(key, handler);
    }

    public void unregist(IData data, string key, Action<object[]> handler)
    {
        if (data == null)
        {
            throw new Exception("错误的数据 数据为空");
        }
        if (registData.ContainsKey(data))
        {
            // Removes the record by key alone; data.unregist below runs even when nothing was
            // recorded.
            registData[data].Remove(key);
        }
        data.unregist(key, handler);

    }

    /// <summary>
    /// Detaches every recorded handler from its data object; registData itself is not cleared here.
    /// </summary>
    public void clearRegist()
    {
        foreach(KeyValuePair<IData, Dictionary<string, Action<object[]>>> pair  in registData)
        {
            foreach(KeyValuePair<string, Action<object[]>> pair1 in pair.Value)
            {
                pair.Key.unregist(pair1.Key, pair1.Value);
            }
        }
    }
}
