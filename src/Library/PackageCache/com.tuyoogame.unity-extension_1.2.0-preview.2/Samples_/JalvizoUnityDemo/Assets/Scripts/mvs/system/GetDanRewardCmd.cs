/*
 * Claims a dan reward locally. Send takes a DanRewardInfo as args[0] and turns each configured
 * item into RewardInfo entries. It then marks the entry claimed, saves all dan entries and returns
 * an already-resolved promise carrying a RewardData. Plain items pass through with their
 * configured count, while chest items are rolled into random contents.
 */
using Newtonsoft.Json;
using RSG;
using System;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
public class GetDanRewardCmd : MsgCmd
{
    BigInteger coin = 0;
    int diamond;
    public GetDanRewardCmd(GameApp _app) : base(_app)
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
        var result = new Promise<object>();

        var res=new RewardData();
       
        var PirateReward = args[0] as DanRewardInfo;
        
        List < RewardInfo > ls = new List<RewardInfo>();
        // Items and Nums are parallel lists, and Nums[i] is the count of Items[i].
        for (int i = 0; i < PirateReward.config.Items.Count; i++)
        {
                ItemConfig data0 = app.configData.itemConfig[PirateReward.config.Items[i]];
                RewardInfo reward;
                switch (data0.Type)
                {
                    case ItemType.Chest:
                        // A chest is opened Nums[i] times, with one draw per box ID in Param each
                        // time; a count of 3 with 2 box IDs gives up to 6 rewards.
                        for (int j = 0; j < PirateReward.config.Nums[i]; j++)
                        {
                            if (data0.BoxAnim > 0)
                            {
                                // When several chests have a BoxAnim, the last one seen sets
                                // animType and boxType.
                                res.animType = data0.BoxAnim;
                                res.boxType = data0.Res;
                            }
                            for (int c = 0; c < data0.Param.Count; c++)
                            {
                                reward = new RewardInfo();
                                // Box entries with an empty LevelRange, or a LevelRange listing
                                // the user's level, take part in the weighted pick; a pick with
                                // ItemId 0 adds nothing.
                                var config = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[data0.Param[c]].FindAll(box => box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0));
                                if (config.ItemId != 0)
                                {
                                    reward.ItemId = config.ItemId;
                                    reward.Count = config.ItemNum;
                                    reward.Level = config.Level;
                                    reward.Quality = config.Quality;
                                    ls.Add(reward);
                                }
                            }
                        }
                        break;
                    default:
                        {
                            reward = new RewardInfo();
                            reward.ItemId = PirateReward.config.Items[i];
                            reward.Count = PirateReward.config.Nums[i];
                            ls.Add(reward);
                            break;
                        }
                }
            }
       
        // The claimed state is set before the save so that the serialized list records it.
        PirateReward.state = true;
        new SaveUserDanInfoCmd(app).Send();
        
        res.rewardList = ls;
        result.Resolve(res);
         return result;

    }
}
