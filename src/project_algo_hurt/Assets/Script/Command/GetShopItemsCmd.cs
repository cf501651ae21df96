/*
 * Loads the limited-time shop items and the daily free count into shopItemsData, and resolves with
 * null. When nothing is saved, it rolls new items. Each rolled item comes from two weighted picks:
 * first a shop config for the slot position, then a box entry for that config's ItemID, filtered
 * by the player level.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;
using UnityEngine;

public class GetShopItemsCmd : MsgCmd
{
    private Dictionary<ShopItemConfig, int> oneShopDefines = new Dictionary<ShopItemConfig, int>();
    /// <summary>
    /// This is static, so every instance shares it; GetShopInfo clears it on each call.
    /// </summary>
    private static Dictionary<ShopItemInfo, int> shopDic = new Dictionary<ShopItemInfo, int>();

    public GetShopItemsCmd(GameApp _app) : base(_app)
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

        var shopitemsStr = app.localStorageSystem.GetString("shop_items");
        if (!string.IsNullOrEmpty(shopitemsStr))
        {
            // Saved items get their config back from shopItemConfigs by id, because config is not
            // serialized.
            app.appData.shopItemsData.shopItemDatas = JsonConvert.DeserializeObject<List<ShopItemInfo>>(shopitemsStr);
            app.appData.shopItemsData.shopItemDatas.ForEach(shopItemInfo =>
            {
                shopItemInfo.config = app.configData.shopItemConfigs[shopItemInfo.id];
            });
        }
        else
        {
            app.appData.shopItemsData.shopItemDatas = new List<ShopItemInfo>();
            // Slots 0 to 3 are rolled in order. A slot is skipped when no box entry fits the
            // player level or the picked entry has ItemId 0, so the list can end up with fewer
            // than four items.
            for (var i = 0; i < 4; i++)
            {
                oneShopDefines.Clear();
                foreach (var v in app.configData.shopItemConfigs)
                    if (v.Value.Pos == i)
                        oneShopDefines.Add(v.Value, v.Value.Weight);
                var tmp = oneShopDefines.CalcWeightSection();

                var boxId = tmp.ItemID;
                var boxConfigs = app.configData.boxByBoxIdConfigs[boxId];
                // An entry with an empty LevelRange fits every level; otherwise the player level
                // must appear in its LevelRange.
                boxConfigs = boxConfigs.FindAll(box => box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0);
                if (boxConfigs.Count > 0)
                {
                    var boxConfig = boxConfigs.GetItemByWeight();
                    if (boxConfig.ItemId != 0)
                    {
                        var shopItemInfo = new ShopItemInfo();
                        shopItemInfo.id = tmp.ID;
                        shopItemInfo.config = tmp;
                        shopItemInfo.itemId = boxConfig.ItemId;
                        shopItemInfo.level = boxConfig.Level;
                        shopItemInfo.quality = boxConfig.Quality;
                        // 0 marks the item as not yet bought; BuyShopItemCmd sets it to 1.
                        shopItemInfo.receiveStatus = 0;
                        shopItemInfo.commit();
                        app.appData.shopItemsData.shopItemDatas.Add(shopItemInfo);
                    }
                }
            }
        }

        app.appData.shopItemsData.limitTime = Convert.ToInt64(app.localStorageSystem.GetFloat("shop_item_refresh_time"));
        // The saved free count is kept only if the last login was today. On a new day it resets to
        // game config entry 6 and is saved.
        app.appData.shopItemsData.ShopItemFreeCount = PlayerPrefs.GetInt("free_shop_item_count");
        if (!(new DateTime(app.appData.userInfo.lastLoginTime)).SameDay(DateTime.Now))
        {
            app.appData.shopItemsData.ShopItemFreeCount = app.configData.gameConfig[6].Value;
            app.localStorageSystem.SetInt("free_shop_item_count", app.appData.shopItemsData.ShopItemFreeCount);
        }

        AppLog.Log("限时商店数据加载完成");
        app.cpsSystem.EventRequest("2010", "1");
        result.Resolve(null);
        return result;
    }

    /// <summary>
    /// Weights each given item by its config Weight and returns the pick made by CalcWeightSection.
    /// </summary>
    private ShopItemInfo GetShopInfo(List<ShopItemInfo> list)
    {
        shopDic.Clear();
        foreach (var info in list) shopDic.Add(info, info.config.Weight);
        return shopDic.CalcWeightSection();
    }
}
