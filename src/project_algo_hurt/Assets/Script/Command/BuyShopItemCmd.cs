/*
 * Completes a purchase from the limited-time shop locally, with no server call. Send charges for
 * or counts the purchase according to the item's currency, and marks the item received where that
 * applies. It then writes the whole item list to local storage under "shop_items" and resolves at
 * once with a RewardData for the item.
 */
using System.Collections.Generic;
using System.Numerics;
using Newtonsoft.Json;
using RSG;
using UnityEngine;

public class BuyShopItemCmd : MsgCmd
{
    private Dictionary<ShopItemConfig, int> oneShopSpellDefines = new Dictionary<ShopItemConfig, int>();

    public BuyShopItemCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    /// <summary>
    /// args[0] must be the ShopItemInfo being bought.
    /// </summary>
    public override IPromise<object> Send(params object[] args)
    {
        var shopItemInfo = (ShopItemInfo)args[0];
        var promise = new Promise<object>();

        var rewardData = new RewardData();

        switch (shopItemInfo.config.Currency)
        {
            case CurrencyType.Diamond:
                // The price is subtracted here; the user info is committed only after
                // SaveUserInfoCmd resolves.
                app.appData.userInfo.diamonds -= shopItemInfo.config.Price;
                new SaveUserInfoCmd(app).Send().Then(v =>
                {
                    app.appData.userInfo.commit();
                });

                shopItemInfo.receiveStatus = 1;
                shopItemInfo.commit();
                break;
            // Each free purchase uses one of the day's free count. The item is marked received
            // only when the count reaches 0, so it stays buyable while free uses remain. For
            // example, with a count of 2, the first buy leaves 1 and the item stays open; the
            // second leaves 0 and closes it.
            case CurrencyType.Free:
                app.appData.shopItemsData.ShopItemFreeCount--;
                app.appData.shopItemsData.commit();
                if (app.appData.shopItemsData.ShopItemFreeCount <= 0)
                {
                    shopItemInfo.receiveStatus = 1;
                    shopItemInfo.commit();
                }

                app.localStorageSystem.SetInt("free_shop_item_count", app.appData.shopItemsData.ShopItemFreeCount);
                break;
            case CurrencyType.Vedio:
                shopItemInfo.receiveStatus = 1;
                shopItemInfo.commit();
                break;
        }

        var arrayStr = JsonConvert.SerializeObject(app.appData.shopItemsData.shopItemDatas, Formatting.Indented);
        app.localStorageSystem.SetString("shop_items", arrayStr);

        rewardData.animType = 0;
        rewardData.rewardList = GetReward(shopItemInfo);
        promise.Resolve(rewardData);
        return promise;
    }

    /// <summary>
    /// Always returns one reward entry, built from the item's rolled item id, level and quality
    /// plus the configured count.
    /// </summary>
    private List<RewardInfo> GetReward(ShopItemInfo info)
    {
        var list = new List<RewardInfo>();
        var reward = new RewardInfo();
        reward.ItemId = info.itemId;
        reward.Count = info.config.Num;
        reward.Level = info.level;
        reward.Quality = info.quality;
        list.Add(reward);
        return list;
    }
}
