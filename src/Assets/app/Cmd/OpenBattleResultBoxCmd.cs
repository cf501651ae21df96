/*
 * Opens the current battle result box locally. It rolls one reward for each box ID in the box
 * item's config, wraps the rewards in RewardData, advances the box index and saves, then resolves
 * the returned promise before returning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OpenBattleResultBoxCmd : MsgCmd
{
    public OpenBattleResultBoxCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return null;
    }

    public override string GetSub()
    {
        return null;
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        var promise = new Promise<object>();

        var rewardData = new RewardData();

        list.Clear();
        int itemId = app.appData.battleResultBoxData.GetItemId();
        var itemCfg = app.configData.itemConfig[itemId];
        for (int i = 0; i < itemCfg.Param.Count; i++)
        {
            int boxId = itemCfg.Param[i];
            // Only box entries with an empty LevelRange, or one that lists the user's level, take
            // part in the weighted roll.
            var boxCfg = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[boxId].FindAll(box => box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0));
            // A rolled entry with ItemId 0 adds no reward.
            if (boxCfg.ItemId != 0)
            {
                int tempId = boxCfg.ItemId;
                int tempCount = boxCfg.ItemNum;
                int tempLevel = boxCfg.Level;
                int tempQuality = boxCfg.Quality;
                var info = new RewardInfo();
                info.ItemId = tempId;
                info.Count = tempCount;
                info.Level = tempLevel;
                info.Quality = tempQuality;
                list.Add(info);
            }
        }


        rewardData.rewardList = list;
        rewardData.boxType = "1002";
        rewardData.animType = 1;
        rewardData.rewardParam = 1;


        app.appData.battleResultBoxData.index++;
        // The index stops at the last box: with five boxes, index 4 becomes 5 and is clamped back
        // to 4.
        app.appData.battleResultBoxData.index = Math.Min(app.appData.battleResultBoxData.index, app.appData.battleResultBoxData.boxList.Count - 1);
        app.appData.battleResultBoxData.ResetCurrent();
        app.appData.battleResultBoxData.commit();


        new SaveBattleResultBoxDataCmd(app).Send();



        promise.Resolve(rewardData);

        return promise;
    }

    /// <summary>
    /// Shared by every instance and cleared at the start of each Send.
    /// </summary>
    static List<RewardInfo> list = new List<RewardInfo>();
}
