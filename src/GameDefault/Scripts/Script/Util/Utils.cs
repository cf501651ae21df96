/*
 * Static helpers for time, formatting, randomness, weighted picks and vector angles, with every
 * random draw made through UnityEngine.Random. GetRandomItemInList and GetRandomIndexList build a
 * list and shuffle it with randomList. The two weighted pickers walk non-negative weights the same
 * way, subtracting until the draw goes below zero. getTrialConfig filters trial configs against
 * game data and hands what remains to GetItemByWeight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通用工具：时间、随机、按权重抽取。列表/字典/日期的方法也可按扩展方法调用。
/// </summary>
public static class Utils
{
    /// <summary>
    /// 当前时间戳（毫秒）
    /// </summary>
    public static long GetTimeStamp()
    {
        // The Unix millisecond count does not depend on the local offset carried by
        // DateTimeOffset.Now.
        return DateTimeOffset.Now.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// 是否同一天
    /// </summary>
    public static bool SameDay(this DateTime date1, DateTime date2)
    {
        // Only the date parts are compared, so the times of day are ignored; neither value is
        // converted between local and UTC kinds.
        return date1.Date == date2.Date;
    }

    /// <summary>
    /// 时钟格式：showHour 时 hh:mm:ss，否则 mm:ss
    /// </summary>
    public static string clockFormat(int seconds, bool showHour)
    {
        // Negative input is treated as zero, so the output never shows a minus sign.
        if (seconds < 0)
        {
            seconds = 0;
        }
        int hour = seconds / 3600;
        // Example: 3725 seconds gives hour 1, minute 2 and second 5, which formats as "01:02:05"
        // when showHour is true.
        int minute = seconds % 3600 / 60;
        int second = seconds % 60;
        if (showHour)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
        }
        // Without the hour field the hours fold into the minutes, so 3725 seconds shows as
        // "62:05".
        return string.Format("{0:D2}:{1:D2}", hour * 60 + minute, second);
    }

    /// <summary>
    /// 整数随机 [min, max)，如 (3, 5) 得 3 或 4
    /// </summary>
    public static int CountRoundRandom(int min, int max)
    {
        // An empty or reversed range returns min instead of calling Random.Range.
        if (max <= min)
        {
            return min;
        }
        // The int overload of Random.Range excludes max.
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// 小数随机 [min, max]
    /// </summary>
    public static float CountRoundRandom(float min, float max)
    {
        // The float overload of Random.Range includes both ends, and the bounds are passed through
        // unchecked.
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// 列表中随机一项，空列表返回默认值
    /// </summary>
    public static T GetRandomInList<T>(this List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// 从列表中随机取 count 个不重复的项
    /// </summary>
    public static List<T> GetRandomItemInList<T>(List<T> list, int count)
    {
        // Works on a copy so the caller's list keeps its order; equal values in the source stay as
        // separate items.
        List<T> copy = new List<T>(list);
        randomList(copy);
        // When count is at least the list size, the whole shuffled copy is returned.
        if (count < copy.Count)
        {
            copy.RemoveRange(count, copy.Count - count);
        }
        return copy;
    }

    /// <summary>
    /// 0 到 count-1 的乱序列表
    /// </summary>
    public static List<int> GetRandomIndexList(int count)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < count; i++)
        {
            list.Add(i);
        }
        randomList(list);
        return list;
    }

    /// <summary>
    /// 打乱列表顺序（原地）
    /// </summary>
    public static void randomList<T>(List<T> list)
    {
        // This is a Fisher–Yates shuffle: each step swaps position i with a random index in [0,
        // i], so every ordering is equally likely.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// 按 Weight 随机一项，空列表返回默认值
    /// </summary>
    public static T GetItemByWeight<T>(this List<T> list) where T : IWeight
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        // Negative weights count as zero here and in the draw loop below, so both passes agree on
        // the total.
        int total = 0;
        for (int i = 0; i < list.Count; i++)
        {
            total += Math.Max(0, list[i].Weight);
        }
        if (total <= 0)
        {
            // If no item has a positive weight, the pick falls back to a uniform one.
            return list.GetRandomInList();
        }
        // Example: weights 2, 0, 3 give a total of 5. A draw of 3 becomes 1 after the first item,
        // stays 1 past the zero-weight item, and goes below zero on the third item, which is
        // returned.
        int random = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < list.Count; i++)
        {
            random -= Math.Max(0, list[i].Weight);
            if (random < 0)
            {
                return list[i];
            }
        }
        return list[list.Count - 1];
    }

    /// <summary>
    /// 按字典的值作为权重随机一个键
    /// </summary>
    public static T CalcWeightSection<T>(this Dictionary<T, int> weights)
    {
        int total = 0;
        foreach (KeyValuePair<T, int> pair in weights)
        {
            total += Math.Max(0, pair.Value);
        }
        // Unlike GetItemByWeight, an empty dictionary or all-zero weights yield default(T) rather
        // than a uniform pick.
        if (total <= 0)
        {
            return default(T);
        }
        int random = UnityEngine.Random.Range(0, total);
        // Both loops walk the same unchanged dictionary, so they see the keys in the same order.
        foreach (KeyValuePair<T, int> pair in weights)
        {
            random -= Math.Max(0, pair.Value);
            if (random < 0)
            {
                return pair.Key;
            }
        }
        return default(T);
    }

    /// <summary>
    /// 以 center 为中心、半径在 [min, max] 之间的水平面随机点
    /// </summary>
    public static Vector3 GetRandomPointInRange(Vector3 center, float min, float max)
    {
        float angle = UnityEngine.Random.Range(0f, 360f);
        float radius = UnityEngine.Random.Range(min, max);
        // Rotating forward around the up axis keeps the point at the center's height.
        return center + Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward * radius;
    }

    /// <summary>
    /// from 到 to 绕 axis 的有符号角度（度）
    /// </summary>
    public static float AngleSigned(Vector3 from, Vector3 to, Vector3 axis)
    {
        // Atan2 of the cross product's component along axis and the dot product gives a result in
        // (-180, 180]. For example, forward to right about up is +90, and right to forward is -90.
        return Mathf.Atan2(Vector3.Dot(axis, Vector3.Cross(from, to)), Vector3.Dot(from, to)) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// 大厅试用：在英雄试用（未解锁的英雄）和武器皮肤试用中按权重抽一个，没有可试用的返回 null
    /// </summary>
    public static TrialConfig getTrialConfig(GameApp app)
    {
        List<TrialConfig> configs = new List<TrialConfig>();
        foreach (TrialConfig config in app.configData.trialConfigs.Values)
        {
            if (config.ItemType == 1)
            {
                //武器试用在武器试用界面
                continue;
            }
            if (config.ItemType == 2)
            {
                // A hero trial only counts for a role that exists in roleData and has status 0.
                RoleInfo roleInfo = app.appData.roleData.GetRoleInfoById(config.Id);
                if (roleInfo == null || (int)roleInfo.status != 0)
                {
                    continue;
                }
            }
            else if (!app.configData.skinConfigs.ContainsKey(config.Id))
            {
                // Any other item type is kept only when its Id is a known skin config.
                continue;
            }
            configs.Add(config);
        }
        // With nothing left, this returns null through GetItemByWeight's empty-list case.
        return configs.GetItemByWeight();
    }
}
