/*
 * Sells one shop box and returns the rewards it yields. The box at position 4 costs diamonds, and
 * the price rises with its stored purchase count. Every other position counts down an award
 * counter, and when that counter reaches zero the draw uses item config 1009 instead of the box's
 * own item. After the price or counter step, Send saves the shop list, rolls rewards in GetReward
 * and swaps the bought slot for a new weighted pick at the same position. Send sets isEpicReward
 * before GetReward reads it. The promise is resolved synchronously, before SaveUserInfoCmd
 * finishes.
 */
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Numerics;

public class BuyShopBoxCmd : MsgCmd
{
    public BuyShopBoxCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        throw new NotSupportedException();
    }

    public override void Receive(params object[] args)
    {

    }
    /// <summary>
    /// Static and shared by every instance. GetReward clears and refills this list and returns it,
    /// so a RewardData.rewardList is the same object the next purchase overwrites.
    /// </summary>
    static List<RewardInfo> boxDefines = new List<RewardInfo>();
    /// <summary>
    /// Assigned in the non-4 branch of Send and read by GetReward for every draw.
    /// </summary>
    private bool isEpicReward;
    /// <summary>
    /// Holds each shop item config at the bought box's position, mapped to its weight. It is
    /// cleared and rebuilt on every Send.
    /// </summary>
    private Dictionary<ShopItemConfig, int> oneShopBoxDefines = new Dictionary<ShopItemConfig, int>();
    public override IPromise<object> Send(params object[] args)
    {
        ShopBoxInfo info = (ShopBoxInfo)args[0];
        Promise<object> cmdPromise = new Promise<object>();

        RewardData rewardData = new RewardData();


        if (info.config.Pos == 4) {
            int count = 0;
            // A missing record leaves count at 0, so the first purchase costs Price × 1.
            app.appData.shopBoxesData.boxBuyRecord.TryGetValue(info.config.Pos, out count);
            // Price grows linearly with the record. For example, Price 10 with a stored count of 2
            // costs 30 diamonds.
            if (app.appData.userInfo.diamonds >= info.config.Price* (count + 1)) { 
                app.appData.userInfo.diamonds -= info.config.Price* (count + 1);
                new SaveUserInfoCmd(app).Send().Then(r => {
                    app.appData.userInfo.commit();
                });


                // count is only incremented when a record already existed. The stored values
                // therefore go 0, 1, 2…, and the first two purchases both cost Price × 1.
                if (app.appData.shopBoxesData.boxBuyRecord.ContainsKey(info.config.Pos)) {
                    count++;
                }
                app.appData.shopBoxesData.boxBuyRecord[info.config.Pos] = count;
                app.appData.shopBoxesData.woodTime = app.updateSystem.localTime + app.configData.gameConfig[8].Value *1000;
                app.appData.shopBoxesData.commit();

                info.commit();

                // The refresh deadline and buy record go to local storage so they survive a
                // restart.
                app.localStorageSystem.SetFloat("shop_box_refresh_time",app.appData.shopBoxesData.woodTime);
                app.localStorageSystem.SetString("shop_box_record",JsonConvert.SerializeObject(app.appData.shopBoxesData.boxBuyRecord,Formatting.Indented));
            } 
        } else {
            
            // Example with a configured count of 10: the 10th purchase brings the counter to 0, so
            // isEpicReward becomes true and the counter resets to 10. A counter already at 0 goes
            // negative and resets without an epic draw.
            app.appData.shopBoxesData.ShopBox2AwardCount--;
            isEpicReward = app.appData.shopBoxesData.ShopBox2AwardCount == 0;
            if (app.appData.shopBoxesData.ShopBox2AwardCount <= 0) {
                app.appData.shopBoxesData.ShopBox2AwardCount = app.configData.gameConfig[5].Value;
            }
            app.localStorageSystem.SetInt("shop_box_award_count",app.appData.shopBoxesData.ShopBox2AwardCount);
        }

        // The whole box list is saved in both branches, before the slot is replaced below.
        string boxInfos = JsonConvert.SerializeObject(app.appData.shopBoxesData.list, Formatting.Indented);
        app.localStorageSystem.SetString("shop_boxes", boxInfos);

        app.configData.itemConfig.TryGetValue(info.config.ItemID, out ItemConfig itemConfig);

        rewardData.animType = itemConfig.BoxAnim;
        // This must come after the counter step above, because GetReward reads isEpicReward.
        rewardData.rewardList = GetReward(info, info.config.Pos);
        rewardData.boxType = itemConfig.Res;

        oneShopBoxDefines.Clear();
        foreach (var kv in app.appData.shopBoxesData.shopItemConfigs) {
            if (kv.Value.Pos == info.config.Pos) {
                oneShopBoxDefines.Add(kv.Value, kv.Value.Weight);
            }
        }

        // Picks one config by weight and writes it into the first list entry at the same position.
        // That entry gets a new id and config, and commit notifies the view.
        var newSKu = Utils.CalcWeightSection<ShopItemConfig>(oneShopBoxDefines);
        var newItem = app.appData.shopBoxesData.list.Find (data => data.config.Pos == info.config.Pos);
        newItem.id = newSKu.ID;
        newItem.config = newSKu;
        newItem.commit ();


        cmdPromise.Resolve(rewardData);
        return cmdPromise;

    }

    /// <summary>
    /// For each of Num draws, every drop-group ID in the item's Param picks one BoxConfig by
    /// weight. The choice is made only among entries whose LevelRange is empty or contains the
    /// player's level. Entries with ItemId 0 act as empty draws, so Num 2 with 3 groups gives at
    /// most 6 rewards.
    /// </summary>
    List<RewardInfo> GetReward(ShopBoxInfo info, int pos = 4) {
        boxDefines.Clear();
        for(int i = 0; i < info.config.Num; i++) {
            //从道具里抽取数据
            ItemConfig itemConfig = app.configData.itemConfig[info.config.ItemID];
            if (isEpicReward) {
                itemConfig = app.configData.itemConfig[1009];
            }
            for(int j = 0; j < itemConfig.Param.Count; j++) {
                var dropList = app.configData.boxByBoxIdConfigs[itemConfig.Param[j]].FindAll(box => box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0);
                BoxConfig boxConfig = Utils.GetItemByWeight(dropList);
                if (boxConfig.ItemId != 0) {
                    RewardInfo rewardInfo = new RewardInfo();
                    rewardInfo.ItemId = boxConfig.ItemId;
                    rewardInfo.Count = boxConfig.ItemNum;
                    rewardInfo.Level = boxConfig.Level;
                    rewardInfo.Quality = boxConfig.Quality;
                    boxDefines.Add(rewardInfo);
                }
            }
        }
        return boxDefines;
    }

}
