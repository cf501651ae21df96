/*
 * Loads the shop chest slots, award count, refresh time and purchase record from local storage
 * into shopBoxesData, and resolves with null. When nothing is saved, it rolls new chests.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;
using UnityEngine;

public class GetShopBoxesCmd : MsgCmd
{
    private Dictionary<ShopItemConfig, int> oneShopBoxDefines = new Dictionary<ShopItemConfig, int>();

    public GetShopBoxesCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        var result = new Promise<object>();

        var shopboxesStr = app.localStorageSystem.GetString("shop_boxes");
        if (!string.IsNullOrEmpty(shopboxesStr))
        {
            // config is not serialized, so each loaded box gets its config back from
            // shopItemConfigs by id.
            app.appData.shopBoxesData.list = JsonConvert.DeserializeObject<List<ShopBoxInfo>>(shopboxesStr);
            app.appData.shopBoxesData.list.ForEach(shopBoxInfo =>
            {
                shopBoxInfo.config = app.configData.shopItemConfigs[shopBoxInfo.id];
            });
            app.appData.shopBoxesData.ShopBox2AwardCount = PlayerPrefs.GetInt("shop_box_award_count");
        }
        else
        {
            app.appData.shopBoxesData.list = new List<ShopBoxInfo>();

            // Positions 4 and 5 get one chest each, in that order, so list[0] is the position 4
            // chest that RefreshShopBoxesCmd re-rolls. For each position, every config at that
            // position is paired with its Weight and passed to CalcWeightSection.
            for (var i = 4; i < 6; i++)
            {
                oneShopBoxDefines.Clear();
                foreach (var v in app.configData.shopItemConfigs)
                    if (v.Value.Pos == i)
                        oneShopBoxDefines.Add(v.Value, v.Value.Weight);
                var tmp = oneShopBoxDefines.CalcWeightSection();
                var shopBoxInfo = new ShopBoxInfo();
                shopBoxInfo.id = tmp.ID;
                shopBoxInfo.config = tmp;
                shopBoxInfo.commit();
                app.appData.shopBoxesData.list.Add(shopBoxInfo);
            }

            // A fresh award count comes from game config entry 5 and is stored right away.
            app.appData.shopBoxesData.ShopBox2AwardCount = app.configData.gameConfig[5].Value;
            app.localStorageSystem.SetInt("shop_box_award_count", app.appData.shopBoxesData.ShopBox2AwardCount);
        }

        // The refresh time is stored as a float and converted back to a long here.
        app.appData.shopBoxesData.woodTime = Convert.ToInt64(app.localStorageSystem.GetFloat("shop_box_refresh_time"));
        shopboxesStr = app.localStorageSystem.GetString("shop_box_record");
        if (!string.IsNullOrEmpty(shopboxesStr))
        {
            // Purchase counts are keyed by chest position. An empty record means every chest is at
            // its base price.
            app.appData.shopBoxesData.boxBuyRecord = JsonConvert.DeserializeObject<Dictionary<int, int>>(shopboxesStr);
        }
        else
        {
            app.appData.shopBoxesData.boxBuyRecord = new Dictionary<int, int>();
        }

        app.cpsSystem.EventRequest("2011", "1");
        result.Resolve(null);
        return result;
    }
}
