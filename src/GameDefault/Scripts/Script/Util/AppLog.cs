/*
 * Replaceable logging delegates, starting as Unity's Debug.Log and Debug.LogError.
 */
using System;

/// <summary>
/// 日志出口：默认输出到 Debug，可替换或置空以关闭
/// </summary>
public static class AppLog
{
    public static Action<object> Log = UnityEngine.Debug.Log;

    public static Action<string> LogError = UnityEngine.Debug.LogError;
}
