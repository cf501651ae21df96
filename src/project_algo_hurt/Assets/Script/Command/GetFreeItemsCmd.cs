/*
 * Loads the four free-reward slots from local storage key "shop_free", or builds them on first
 * run, and then resolves with null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;

public class GetFreeItemsCmd : MsgCmd
{
    private Dictionary<ShopItemConfig, int> oneShopDefines = new Dictionary<ShopItemConfig, int>();

    public GetFreeItemsCmd(GameApp _app) : base(_app)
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

        var shopFreeStr = app.localStorageSystem.GetString("shop_free");
        if (!string.IsNullOrEmpty(shopFreeStr))
        {
            app.appData.shopFreeData.list = JsonConvert.DeserializeObject<List<ShopFreeInfo>>(shopFreeStr);
        }
        else
        {
            // On first run, ids 1 to 4 are created, each with a last reward time one day back in
            // ticks. FreeItemMediator's same-day test therefore fails, and all four can be claimed
            // at once.
            app.appData.shopFreeData.list = new List<ShopFreeInfo>();
            for (var i = 0; i < 4; i++)
            {
                var shopFreeInfo = new ShopFreeInfo();
                shopFreeInfo.id = i + 1;
                shopFreeInfo.lastRewardTime = (DateTime.Now - TimeSpan.FromDays(1)).Ticks;
                app.appData.shopFreeData.list.Add(shopFreeInfo);
            }
        }

        AppLog.Log("商店免费数据加载完成");
        app.cpsSystem.EventRequest("2014", "1");
        result.Resolve(null);
        return result;
    }
}
