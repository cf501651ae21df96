/*
 * Loads ranking state from local storage under "rank", or builds it fresh when nothing is stored.
 * On load, each row's config is re-bound from rankAIConfigs by AIConfigID. On first run, times are
 * anchored to today's midnight, 21 rows per rank type and career are generated (20 AI plus the
 * player), ranked, given preview rewards and saved through SaveRankDataCmd. The returned promise
 * is already resolved with null when Send returns.
 */
using RSG;
using System;
using System.Collections.Generic;

public class GetRankDataCmd: MsgCmd
{
    
    public GetRankDataCmd(GameApp _app): base(_app)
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
        var info = app.localStorageSystem.GetString("rank");
        if (string.IsNullOrEmpty(info) == false)
        {
            app.appData.rankData = Newtonsoft.Json.JsonConvert.DeserializeObject<RankData>(info);
            // Walks every RankType and CareerType pair and all RANK_NUMBER rows, so the stored
            // data must contain each of them or the dictionary or list indexing throws.
            foreach (var type in Enum.GetValues(typeof(RankType)))
            {
                var rankByCareer = app.appData.rankData.rankByType[(RankType)type];
                foreach (var career in Enum.GetValues(typeof(CareerType)))
                {
                    for (int i = 0; i < RankData.RANK_NUMBER; i++)
                    {
                        var rankInfo = rankByCareer[(CareerType)career][i];
                        // Find returns null when no config has that ID; RefreshRankCmd and
                        // BalanceRankReward treat a row with a null config as the player row.
                        rankInfo.config = app.configData.rankAIConfigs.Find((RankAIConfig cfg) => { return cfg.ID == rankInfo.AIConfigID; });
                    }
                }
            }
        }else
        {
            // Today at midnight; setting LastUpdateTime to the same instant lets the first
            // secondUpdate count the refresh intervals elapsed since midnight.
            app.appData.rankData.RankTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            app.appData.rankData.RewardTime = app.appData.rankData.RankTime + TimeSpan.FromMinutes(app.configData.gameConfig[(int)MathUtils.ValueConfigKey.RankRewardIntervalTime].Value);
            app.appData.rankData.RankType = RankType.Kill;
            app.appData.rankData.LastUpdateTime = app.appData.rankData.RankTime;
            AppLog.Log("生成排行榜时间 : " + app.appData.rankData.RankTime);
            CreateRankData();
            // Every career gets a 0 entry in TodayKill and TodayWin, because RefreshRankCmd and
            // ResetRankDataCmd index both by career.
            foreach(var career in Enum.GetValues(typeof(CareerType)))
            {
                app.appData.rankData.TodayKill.Add((CareerType)career, 0);
                app.appData.rankData.TodayWin.Add((CareerType)career, 0);
            }
            new SaveRankDataCmd(app).Send();
        }

        promise.Resolve(null);
        return promise;
    }

    void CreateRankData()
    {
        // Dictionary.Add throws if a type or career is already present, so this expects an empty
        // rankByType.
        foreach (RankType type in Enum.GetValues(typeof(RankType)))
        {
            var rankByCareer = new Dictionary<CareerType, List<RankInfo>>();
            app.appData.rankData.rankByType.Add(type, rankByCareer);
           
            foreach (CareerType career in Enum.GetValues(typeof(CareerType)))
            {
                var rankList = new List<RankInfo>();
                rankByCareer.Add(career, rankList);
                // AI configs are filtered by rank type only, so every career's list draws from the
                // same pool.
                var aiConfigs = app.configData.rankAIConfigs.FindAll((RankAIConfig cfg) => { return cfg.Type == type; });
                var names = RandomString.getRandomNames(20);
                for (int i = 0; i < 20; i++)
                {
                    var aiconfig = Utils.GetItemByWeight(aiConfigs);
                    RankInfo info = new RankInfo();
                    info.AIConfigID = aiconfig.ID;
                    info.config = aiconfig;
                    // Dan range is the user's Dan ±2 with a floor of 1: Dan 2 gives 1 to 4, Dan 6
                    // gives 4 to 8.
                    var danbottom = app.appData.userInfo.Dan - 2 <= 0 ? 1 : app.appData.userInfo.Dan - 2;
                    info.Dan = Utils.CountRoundRandom(danbottom, app.appData.userInfo.Dan + 2);

                    info.InitParam = Utils.GetRandomInList(info.config.InitParam);
                    info.WinCount = info.InitParam;
                    info.KillCount = info.InitParam;
                    info.Name = names[i];
                    info.commit();
                    rankList.Add(info);
                }
                {
                    //设置玩家
                    RankInfo info = new RankInfo();
                    // The player row sets no AIConfigID or config; later code tells it apart from
                    // AI rows by those.
                    info.Name = "你";
                    info.KillCount = 0;
                    info.WinCount = 0;
                    info.Dan =  app.appData.userInfo.Dan;
                    info.LastRewardId = 0;
                    info.RewardState = 0;
                    info.commit();
                    rankList.Add(info);
                }
                if (type == RankType.Kill)
                {
                    // Descending sort by the count that matches the list's type; List.Sort is
                    // unstable, so tied rows may land in any order.
                    rankList.Sort((RankInfo a, RankInfo b) => { return b.KillCount - a.KillCount; });
                }
                else
                {
                    rankList.Sort((RankInfo a, RankInfo b) => { return b.WinCount - a.WinCount; });
                }
                for (int i = 0; i < rankList.Count; i++)
                {
                    // Ranks are 1-based; PreviewReward comes from the first reward config matching
                    // type, career and rank, and stays unset when none matches.
                    rankList[i].Rank = i + 1;
                    var reward = app.configData.rankRewardConfigs.Find((RankRewardConfig cfg) => { return cfg.Type == type && cfg.Career == career && cfg.Rank == rankList[i].Rank; });
                    if (reward != null)
                    {
                        rankList[i].PreviewReward = reward.ID;
                    }
                    rankList[i].commit();
                }
            }
        }
    }
}
