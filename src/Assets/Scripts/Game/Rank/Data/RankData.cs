/*
 * Persisted ranking state: day anchor, settlement and refresh times, current rank type, the
 * player's daily counts per career, and ranked rows per rank type and career.
 */
using System;
using System.Collections.Generic;


public class RankData
{
    public const int RANK_NUMBER = 21;
    public DateTime RankTime;
    //结发奖励时间
    public DateTime RewardTime;
    public RankType RankType;

    public DateTime LastUpdateTime;

    public Dictionary<CareerType, int> TodayKill = new Dictionary<CareerType, int>();

    public Dictionary<CareerType, int> TodayWin = new Dictionary<CareerType, int>();

    //<排行榜类型,<职业,排行数据>>
    public Dictionary<RankType, Dictionary<CareerType, List<RankInfo>>> rankByType =
        new Dictionary<RankType, Dictionary<CareerType, List<RankInfo>>>();
}

/// <summary>
/// ResetRankDataCmd alternates between these two values arithmetically.
/// </summary>
public enum RankType
{
    Kill = 1,
    Win = 2
}
