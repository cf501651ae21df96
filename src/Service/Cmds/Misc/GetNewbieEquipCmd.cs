/*
 * Rolls the newbie equipment reward. It reads the item config keyed by 1020 plus the number of
 * earlier claims. For each box id in that config it draws one weighted entry that fits the
 * player's level, and it resolves the promise at once with a RewardData holding the draws. Before
 * resolving, it raises and commits the claim counter and stores the claim time, so the next Send
 * reads the next config.
 */
using RSG;
using System;
using System.Collections.Generic;
using System.Numerics;
using LitJson;
using UnityEngine;


public class GetNewbieEquipCmd : MsgCmd
{
   
    public GetNewbieEquipCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params  object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        var p = new Promise<object>();
        var rewardItems = new List<RewardInfo>();
        var item = app.configData.itemConfig[1020+app.appData.userInfo.newbieEquipTime];
        for (int i = 0; i < item.Param.Count; i++)
        {
            // Entries with an empty LevelRange match any level; the others match only when the
            // player's current level is listed in them.
            var box = app.configData.boxByBoxIdConfigs[item.Param[i]].FindAll(boxConfig=> boxConfig.LevelRange.Count == 0 || boxConfig.LevelRange.IndexOf(app.appData.userInfo.level)>=0).GetItemByWeight();
            // A drawn entry with ItemId 0 adds nothing, so the list can hold fewer rewards than
            // there are box ids.
            if (box.ItemId != 0)
            {
                var rewardInfo = new RewardInfo();
                rewardInfo.ItemId = box.ItemId;
                rewardInfo.Count = box.ItemNum;
                rewardInfo.Level = box.Level;
                rewardInfo.Quality = box.Quality;
                rewardItems.Add(rewardInfo);
            }
        }

        var data = new RewardData();
        data.animType = item.BoxAnim;
        data.rewardList = rewardItems;
        data.boxType  = item.Res;

        app.appData.userInfo.newbieEquipTime ++;
        app.appData.userInfo.lastNewbieEquipTime = DateTime.Now.Ticks;
        app.appData.userInfo.commit();

        p.Resolve(data);
        return p;
    }
}
