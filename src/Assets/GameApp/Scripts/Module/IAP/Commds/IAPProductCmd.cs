/*
 * Grants the contents of the product whose id is args[0]. It resolves with a RewardData for
 * product_1 and with null for every other id. product_1 collects sign-in rewards, random box draws
 * and two fixed entries, then sets the product_2 counter to 1. product_2 unlocks roles and
 * product_4 stores the ad removal time. product_3 only hides the banner and signals a status
 * change.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;
using System;
using System.Linq;
using UnityEngine;

public class IAPProductCmd : MsgCmd
{
    public IAPProductCmd(GameApp _app) : base(_app)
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
        var id = args[0] as string;
        RewardData data=null;
        switch(id)
        {
            case "product_1":
                {
                    data = new RewardData();
                    List<RewardInfo> list = new List<RewardInfo>();
                    data.animType = 0;
                    data.rewardList = list;
                    //获取签到买一赠一的物品
                    for(int i = 1;i<=app.appData.signInfo.day;i++)
                    {
                            app.configData.signConfig.TryGetValue(i, out SignConfig config);
                            var itemConfig1 = app.configData.itemConfig.TryGetValue(config.Items[0], out ItemConfig config1);
                            // A day whose first item has no item config adds nothing.
                            if(config1!=null)
                            {
                                for (int j = 0; j < config.Items.Count; j++)
                                {
                                    RewardInfo info = new RewardInfo();
                                    info.Count = (System.Numerics.BigInteger)config.Nums[j];
                                    info.ItemId = config.Items[j];
                                    // The type tested is always that of Items[0], even for later
                                    // items j. A chest gets Nums[j] openings through getRewardInfo
                                    // instead of being listed itself.
                                    if(config1.Type == ItemType.Chest)
                                    {
                                        getRewardInfo((int)info.Count, info.ItemId, data);
                                    }
                                    else
                                    {
                                        list.Add(info);
                                    }
                                    
                                }
                        }
                    }
                    // For newbie equipment time i, the item config 1020 + i is read, so
                    // newbieEquipTime 2 reads configs 1020 and 1021. Each box id in its Param gets
                    // one weighted draw.
                    for (int i = 0; i < app.appData.userInfo.newbieEquipTime; i++)
                    {
                        var itemConfig = app.configData.itemConfig[1020 + i];
                        for (int j = 0; j < itemConfig.Param.Count; j++)
                        {
                            var boxConfigs = app.configData.boxByBoxIdConfigs[itemConfig.Param[j]];
                            var boxConfigList = boxConfigs.FindAll(box =>
                            {
                                // A box entry qualifies when its LevelRange is empty or contains
                                // the user's current level.
                                return box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0;
                            });

                            var boxItem = Utils.GetItemByWeight(boxConfigList);

                            // A draw with ItemId 0 adds no entry.
                            if (boxItem.ItemId != 0)
                            {
                                RewardInfo info = new RewardInfo();
                                info.ItemId = boxItem.ItemId;
                                info.Count = (System.Numerics.BigInteger)boxItem.ItemNum;
                                info.Level = boxItem.Level;
                                info.Quality = boxItem.Quality;
                                list.Add(info);
                            }
                        }
                    }
                        //3+2
                        int index = 1;
                        // Because index is 1, the first fixed entry holds 3 of item 20001, and the
                        // second always holds 288 of item 888.
                        RewardInfo partInfo = new RewardInfo();
                        partInfo.ItemId = 20001;
                        //召唤卷3个
                        partInfo.Count = 3 * index;
                        partInfo.Level = 0;
                        partInfo.Quality = 0;
                        list.Add(partInfo);
                        partInfo = new RewardInfo();
                        partInfo.ItemId = 888;
                        partInfo.Count = 288;
                        partInfo.Level = 0;
                        partInfo.Quality = 0;
                        list.Add(partInfo);
                    // Sets the counter to 1, which IAPRewardCmd checks against 7 before each later
                    // grant.
                    app.appData.iapData.IAP_Product2_Reward_Count = index;
                    // The reward list is not added to itemData here; it goes back to the caller
                    // through the promise.
                    new SaveIapCmd(app).Send();
                    new SaveItemInfoCmd(app).Send();
                    new SaveUserInfoCmd(app).Send();
                }
                break;
            case "product_2":
                {
                    app.appData.roleData.roles.ForEach(r =>
                    {
                        // Roles already at status 2 or above are left as they are and are not
                        // committed.
                        if(r.status<2)
                        {
                            r.status = 2;
                            r.commit();
                        }
                    });
                    new SaveRoleInfoCmd(app).Send();
                }
                break;
            case "product_4":
                {
                    // Stores local DateTime.Now ticks, in 100-nanosecond units, replacing the
                    // default of -1.
                    app.appData.iapData.IAP_Ad_Wipe_Time = System.DateTime.Now.Ticks;
                    new SaveIapCmd(app).Send();
                    new SaveUserInfoCmd(app).Send();
                    app.adSystem.HideBanner();
                    //刷新界面显示
                    app.appData.iapData.ChangeStatus();
                    app.appData.iapData.commit();
                }
                break;
            case "product_3":
                {
                    // Unlike product_4, this case stores and saves nothing.
                    app.adSystem.HideBanner();
                    //刷新界面显示
                    app.appData.iapData.ChangeStatus();
                    app.appData.iapData.commit();
                }
                break;
        }
        
        // Only the product_1 case sets data, so every other id resolves with null.
        promise.Resolve(data);
        return promise;
    }

    /// <summary>
    /// Opens a chest count times. Each opening draws once from each box id in the chest config's
    /// Param, using only entries valid for the user's level, and appends each non-zero result to
    /// data.rewardList. Count 2 with three box ids gives up to six entries.
    /// </summary>
    void getRewardInfo(int count,int itemId,RewardData data)
    {
        var itemConfig = app.configData.itemConfig[itemId];
        for(int i = 0;i< count;i++)
        {
            for (int j = 0; j < itemConfig.Param.Count; j++)
            {
                // A new RewardInfo is created for each draw, so no two entries share an object.
                RewardInfo info = new RewardInfo();

                var boxConfigs = app.configData.boxByBoxIdConfigs[itemConfig.Param[j]];
                var boxConfigList = boxConfigs.FindAll(box =>
                {
                    return box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0;
                });

                var boxItem = Utils.GetItemByWeight(boxConfigList);

                if (boxItem.ItemId != 0)
                {
                    info.ItemId = boxItem.ItemId;
                    info.Count = (System.Numerics.BigInteger)boxItem.ItemNum;
                    info.Level = boxItem.Level;
                    info.Quality = boxItem.Quality;
                    data.rewardList.Add(info);
                }
                
            }
        }
    }
}
