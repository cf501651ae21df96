/*
 * Claims a row's pending settlement reward, passed as args[0]. A nonzero LastRewardId is looked up
 * in rankRewardConfigs, cleared and marked claimed, so a second call grants nothing. Each reward
 * item is applied according to its item type, the rank data is saved to "rank", and analytics
 * events are sent by career and rank band.
 */
using RSG;
using System;

public class GetRankRewardCmd: MsgCmd
{
    public GetRankRewardCmd(GameApp _app): base(_app)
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
        // args[0] must be a RankInfo; the row object is changed in place.
        RankInfo info = args[0] as RankInfo;
        RankRewardConfig config = null;
        // Zero means nothing is pending; it is also what BalanceRankReward copies from rows that
        // had no preview reward.
        if (info.LastRewardId != 0)
        {
            config = app.configData.rankRewardConfigs.Find((RankRewardConfig cfg) => { return cfg.ID == info.LastRewardId; });
            info.LastRewardId = 0;
            info.RewardState = 1;
            info.commit();
        }
        if (config == null)
        {
            promise.Resolve(null);
            return promise;
        }
        // Rewards and Nums are parallel lists: Nums[i] is the amount for item Rewards[i].
        for (int i = 0; i < config.Rewards.Count; i++)
        {
            var itemCfg = app.configData.itemConfig[config.Rewards[i]];
            var itemType = itemCfg.Type;
            switch (itemType)
            {
                case ItemType.Diamond:
                    {
                        app.appData.userInfo.diamonds += config.Nums[i];
                        app.appData.userInfo.commit();
                    }

                    break;

                case ItemType.Fragment:
                    {
                        // Param holds role IDs; each existing role gets Nums[i] fragments, unknown
                        // IDs are skipped, and role data is saved once per fragment item.
                        for (int j = 0; j < itemCfg.Param.Count; j++)
                        {
                            var roleInfo = app.appData.roleData.GetRoleInfoById(itemCfg.Param[j]);
                            if (roleInfo != null)
                            {
                                AppLog.Log("增加数量roleInfo.ID=" + config.Nums[i]);
                                roleInfo.fragment += config.Nums[i];
                                roleInfo.commit();
                            }
                        }
                        new SaveRoleInfoCmd(app).Send();
                    }
                    break;
                default:
                    {
                        // Regular items are merged by config ID: an owned item gains the new
                        // item's count, otherwise the new item is added to itemData.
                        var newItem = ItemUtils.CreateItem(app, itemCfg.ID, config.Nums[i], 0, itemCfg.Quality);
                        var oldItem = app.appData.itemData.GetItemByConfigId(itemCfg.ID);

                        if (oldItem != null)
                        {
                            AppLog.Log("增加数量oldItem.ID=" + oldItem.ID);
                            oldItem.count += newItem.count;
                            oldItem.commit();
                        }
                        else
                        {
                           
                            AppLog.Log("新增物品" + itemCfg.ID);
                            app.appData.itemData.AddItem(newItem);
                            app.appData.itemData.commit();
                        }
                    }
                    break;
            }
        }
        // Same serialization as SaveRankDataCmd, persisting the cleared LastRewardId and the new
        // RewardState.
        app.localStorageSystem.SetString("rank", Newtonsoft.Json.JsonConvert.SerializeObject(app.appData.rankData, Newtonsoft.Json.Formatting.Indented));
        // Sends one career event, then one band event for rank 1–3, 4–10 or 11–15; a rank above 15
        // sends only the career event, and careers outside the switch send none. Warrior and
        // Archer share band event IDs while Wizard has its own. info.Rank is read as it stands at
        // claim time.
        switch(config.Career)
        {
            case CareerType.Warrior:
                app.cpsSystem.EventRequest("80002", "1");
                if (info.Rank <= 3)
                {
                    app.cpsSystem.EventRequest("80008", "1");
                }else if (info.Rank <= 10)
                {
                    app.cpsSystem.EventRequest("80009", "1");
                }else if (info.Rank <= 15)
                {
                    app.cpsSystem.EventRequest("80010", "1");
                }
                break;
            case CareerType.Archer:
                app.cpsSystem.EventRequest("80004", "1");
                if (info.Rank <= 3)
                {
                    app.cpsSystem.EventRequest("80008", "1");
                }
                else if (info.Rank <= 10)
                {
                    app.cpsSystem.EventRequest("80009", "1");
                }
                else if (info.Rank <= 15)
                {
                    app.cpsSystem.EventRequest("80010", "1");
                }
                break;
            case CareerType.Wizard:
                app.cpsSystem.EventRequest("80003", "1");
                if (info.Rank <= 3)
                {
                    app.cpsSystem.EventRequest("80011", "1");
                }
                else if (info.Rank <= 10)
                {
                    app.cpsSystem.EventRequest("80012", "1");
                }
                else if (info.Rank <= 15)
                {
                    app.cpsSystem.EventRequest("80013", "1");
                }
                break;
        }
        

        promise.Resolve(null);
        return promise;

    }
}
