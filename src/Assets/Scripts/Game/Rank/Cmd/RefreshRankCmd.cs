/*
 * Per-second ranking clock driven through UpdateAble.secondUpdate. It advances AI rows' counts
 * once per elapsed refresh interval, copies the player's daily counts into the player row,
 * re-ranks and saves; when RewardTime passes it settles the current rank type's lists; 24 hours
 * after RankTime it starts a new day through ResetRankDataCmd. Send returns null and frameUpdate
 * does nothing.
 */
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;


public class RefreshRankCmd: MsgCmd, UpdateAble
{
    /// <summary>
    /// Config values are read lazily on the first secondUpdate; intervalSeconds stays 0 until then.
    /// </summary>
    int intervalSeconds;
    int intervalminute;
    int rewardInterval;
    int limitCount;
    int time;
    public RefreshRankCmd(GameApp _app): base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        throw new NotImplementedException();
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        return null;
    }

    public void frameUpdate(float delta)
    {
        
    }

    public void secondUpdate()
    {
        if (intervalSeconds == 0)
        {
            limitCount = app.configData.gameConfig[(int)MathUtils.ValueConfigKey.RandIntervalAlll].Value;
            intervalSeconds = app.configData.gameConfig[(int)MathUtils.ValueConfigKey.RandInterTime].Value;
            rewardInterval = app.configData.gameConfig[(int)MathUtils.ValueConfigKey.RankRewardIntervalTime].Value;
            // Whole minutes by integer division: 300 seconds gives 5, 90 gives 1.
            intervalminute = intervalSeconds / 60;
        }
        //刷新时间小于当前时间
        var diff = DateTime.Now - app.appData.rankData.LastUpdateTime;
        // Whole intervals since LastUpdateTime, e.g. a 5-minute interval and 23 minutes elapsed
        // gives 4.
        int totalCount = Convert.ToInt32(Math.Floor(diff.TotalMinutes / intervalminute));
        // tempCount keeps the uncapped count so LastUpdateTime moves past every elapsed interval
        // even when the applied increments are capped.
        int tempCount = totalCount;
        if (totalCount > 0)
        {
            // limitCount caps how many increments one tick applies after a long absence: with a
            // limit of 3, a count of 4 applies 3.
            if (totalCount > limitCount)
            {
                totalCount = limitCount;
            }
            AppLog.Log("上次刷新时间 : " + app.appData.rankData.LastUpdateTime);
            
            foreach (RankType type in Enum.GetValues(typeof(RankType)))
            {
                var rankByCareer = app.appData.rankData.rankByType[(RankType)type];
                foreach (CareerType career in Enum.GetValues(typeof(CareerType)))
                {
                    List<RankInfo> rankList = rankByCareer[(CareerType)career];
                    RankInfo info = null;
                    for (int i = 0; i < rankList.Count; i++)
                    {
                       
                        info = rankList[i];
                        // Rows with a config are AI; each applied interval adds independent random
                        // UpRange picks to WinCount and KillCount.
                        if (info.config != null)
                        {
                            for(int j = 0; j < totalCount; j++)
                            {
                                if(info.config != null)
                                {
                                    info.WinCount += Utils.GetRandomInList(info.config.UpRange);
                                    info.KillCount += Utils.GetRandomInList(info.config.UpRange);
                                }
                                
                            }
                        }
                        else
                        {
                            if(totalCount > 0)
                            {
                                // The player row has no config; its counts are overwritten from
                                // TodayKill and TodayWin for the list's career, and its Dan from
                                // the user.
                                info.KillCount = app.appData.rankData.TodayKill[(CareerType)career];
                                info.WinCount = app.appData.rankData.TodayWin[(CareerType)career];
                                info.Dan = app.appData.userInfo.Dan;
                            }
                        }
                    }
                    if (type == RankType.Kill)
                    {
                        rankList.Sort((RankInfo a, RankInfo b) => { return b.KillCount - a.KillCount; });
                    }
                    else
                    {
                        rankList.Sort((RankInfo a, RankInfo b) => { return b.WinCount - a.WinCount; });
                    }
                    // PreviewReward is cleared before the lookup so a row that falls out of a
                    // rewarded rank loses it.
                    for (int i = 0; i < rankList.Count; i++)
                    {
                        rankList[i].Rank = i + 1;
                        rankList[i].PreviewReward = 0;
                        var reward = app.configData.rankRewardConfigs.Find((RankRewardConfig cfg) => { return cfg.Type == type && cfg.Career == career && cfg.Rank == rankList[i].Rank; });
                        if (reward != null)
                        {
                            rankList[i].PreviewReward = reward.ID;
                        }
                        rankList[i].commit();
                    }
                }
                // Saving happens once per rank type, after all careers of that type are re-ranked.
                new SaveRankDataCmd(app).Send();
            }
            // With 300-second intervals and tempCount 4 this adds 20 minutes, leaving the
            // remaining 3 minutes of the example toward the next count.
            app.appData.rankData.LastUpdateTime += TimeSpan.FromSeconds(intervalSeconds * tempCount);
            AppLog.Log("本次刷新时间 : " + app.appData.rankData.LastUpdateTime);
        }
        if(DateTime.Now >= app.appData.rankData.RewardTime)
        {
            AppLog.Log("本次结算时间 : " + app.appData.rankData.RewardTime);
            // Reward intervals passed plus one: a 1440-minute interval and 3000 minutes late gives
            // 2 + 1 = 3, so RewardTime moves 4320 minutes and lands after now. Settlement itself
            // runs once however many intervals passed.
            int count = Convert.ToInt32(Math.Floor((DateTime.Now - app.appData.rankData.RewardTime).TotalMinutes / rewardInterval)) + 1;
            if (count > 0)
            {
                BalanceRankReward();
            }
            app.appData.rankData.RewardTime += TimeSpan.FromMinutes(rewardInterval * count);
            AppLog.Log("下次结算时间 : " + app.appData.rankData.RewardTime);
        }
        var diffTimeSpan = DateTime.Now - app.appData.rankData.RankTime;
        // RankTime is midnight of the day the data was created or reset, so this fires once a full
        // day has passed since then.
        if(diffTimeSpan.TotalHours >= 24)
        {
            new ResetRankDataCmd(app).Send();
        }
    }

    /// <summary>
    /// Settles only the lists of rankData.RankType: TodayKill and TodayWin are zeroed, each row's
    /// PreviewReward becomes its LastRewardId (replacing an unclaimed one), counts restart from a
    /// fresh InitParam pick (0 for the player row), and rows are re-ranked with new preview
    /// rewards.
    /// </summary>
    void BalanceRankReward()
    {
        foreach (CareerType career in Enum.GetValues(typeof(CareerType)))
        {
            app.appData.rankData.TodayKill[(CareerType)career] = 0;
            app.appData.rankData.TodayWin[(CareerType)career] = 0;
            var rankByCareer = app.appData.rankData.rankByType[app.appData.rankData.RankType];
            List<RankInfo> rankList = rankByCareer[(CareerType)career];
            for (int i = 0; i < rankList.Count; i++)
            {
                rankList[i].LastRewardId = rankList[i].PreviewReward;
                
                if(rankList[i].config != null)
                {
                    rankList[i].InitParam = Utils.GetRandomInList(rankList[i].config.InitParam);
                }
                else
                {
                    rankList[i].InitParam = 0;
                }
                rankList[i].KillCount = rankList[i].InitParam;
                rankList[i].WinCount = rankList[i].InitParam;
            }
            //重新排名
            if (app.appData.rankData.RankType == RankType.Kill)
            {
                rankList.Sort((RankInfo a, RankInfo b) => { return b.KillCount - a.KillCount; });
            }
            else
            {
                rankList.Sort((RankInfo a, RankInfo b) => { return b.WinCount - a.WinCount; });
            }
            for (int i = 0; i < rankList.Count; i++)
            {
                rankList[i].Rank = i + 1;
                rankList[i].PreviewReward = 0;
                var reward = app.configData.rankRewardConfigs.Find((RankRewardConfig cfg) => { return cfg.Type == app.appData.rankData.RankType && cfg.Career == career && cfg.Rank == rankList[i].Rank; });
                if (reward != null)
                {
                    rankList[i].PreviewReward = reward.ID;
                }
                rankList[i].commit();
            }
        }
    }
}
