/*
 * Starts a new ranking day in place: zeroes the daily counters, re-anchors RankTime, RewardTime
 * and LastUpdateTime to today's midnight, alternates RankType, and regenerates AI rows in every
 * list while keeping the list objects and row count. Nothing is saved here.
 */
using RSG;
using System;
using System.Collections.Generic;

public class ResetRankDataCmd: MsgCmd
{
    public ResetRankDataCmd(GameApp _app): base(_app)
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
        Promise<object> promise = new Promise<object>();
        foreach (CareerType career in Enum.GetValues(typeof(CareerType)))
        {
            app.appData.rankData.TodayKill[(CareerType)career] = 0;
            app.appData.rankData.TodayWin[(CareerType)career] = 0;
        }
        app.appData.rankData.RankTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        app.appData.rankData.RewardTime = app.appData.rankData.RankTime + TimeSpan.FromMinutes(app.configData.gameConfig[(int)MathUtils.ValueConfigKey.RankRewardIntervalTime].Value);
        // Alternates the type: Kill (1) gives 1 % 2 + 1 = 2, Win; Win (2) gives 0 + 1 = 1, Kill.
        // This depends on the enum values being 1 and 2.
        app.appData.rankData.RankType = (RankType)((int)app.appData.rankData.RankType % 2 + 1);
        // LastUpdateTime at midnight makes the next secondUpdate count refresh intervals since
        // midnight.
        app.appData.rankData.LastUpdateTime = app.appData.rankData.RankTime;
        
        foreach (RankType type in Enum.GetValues(typeof(RankType)))
        {
            var rankByCareer = app.appData.rankData.rankByType[(RankType)type];
            foreach (CareerType career in Enum.GetValues(typeof(CareerType)))
            {
                var aiConfigs = app.configData.rankAIConfigs.FindAll((RankAIConfig cfg) => { return cfg.Type == type; });
                var names = RandomString.getRandomNames(20);
                List<RankInfo> rankList = rankByCareer[(CareerType)career];
                int nameIndex = 0;
                for (int i = 0; i < rankList.Count; i++)
                {
                    
                    RankInfo info = rankList[i];
                    // A nonzero AIConfigID marks an AI row, which gets a new weighted config, Dan,
                    // InitParam and name; other rows are treated as the player row.
                    if (info.AIConfigID != 0)
                    {
                        var aiconfig = Utils.GetItemByWeight(aiConfigs);
                        info.AIConfigID = aiconfig.ID;
                        info.config = aiconfig;
                        var danbottom = app.appData.userInfo.Dan - 2 <= 0 ? 1 : app.appData.userInfo.Dan - 2;
                        info.Dan = Utils.CountRoundRandom(danbottom, app.appData.userInfo.Dan + 2);

                        info.InitParam = Utils.GetRandomInList(info.config.InitParam);
                        info.WinCount = info.InitParam;
                        info.KillCount = info.InitParam;
                        // nameIndex advances only on AI rows, so the 20 names cover the 20 AI
                        // rows.
                        info.Name = names[nameIndex];
                        info.commit();
                        nameIndex++;
                    }
                    else
                    {
                        info.KillCount = 0;
                        info.WinCount = 0;
                        // LastRewardId is left alone, so a reward settled before the reset stays
                        // claimable.
                        info.RewardState = 0;
                        info.Dan = app.appData.userInfo.Dan;
                        info.commit();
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
                for (int i = 0; i < rankList.Count; i++)
                {
                    rankList[i].Rank = i + 1;
                    // Same re-ranking as RefreshRankCmd, with rewards looked up for each list's
                    // own type.
                    rankList[i].PreviewReward = 0;
                    var reward = app.configData.rankRewardConfigs.Find((RankRewardConfig cfg) => { return cfg.Type == type && cfg.Career == career && cfg.Rank == rankList[i].Rank; });
                    if (reward != null)
                    {
                        rankList[i].PreviewReward = reward.ID;
                    }
                    rankList[i].commit();
                }
            }


            
        }
        
        AppLog.Log("重置排行榜");
        promise.Resolve(null);
        return promise;
    }
}
