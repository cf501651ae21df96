/*
 * Re-rolls every limited-time shop item when the shop timer runs out. secondUpdate compares
 * limitTime with the local time and calls Send. Send rolls each slot again at its own position,
 * moves the deadline forward by game config entry 7 times 1000, saves the items and deadline to
 * local storage, and resolves with 1.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;
using UnityEngine;

public class RefreshShopItemsCmd : MsgCmd, UpdateAble
{
    private Dictionary<ShopItemConfig, int> oneShopSpellDefines = new Dictionary<ShopItemConfig, int>();
    
    public RefreshShopItemsCmd(GameApp _app) : base(_app)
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

        // Slots are updated in place, so the item count never changes here. If a slot's roll finds
        // no box entry for the player level, or picks ItemId 0, that slot keeps its old item and
        // receive status.
        for (var i = 0; i < app.appData.shopItemsData.shopItemDatas.Count; i++)
        {
            var cur = app.appData.shopItemsData.shopItemDatas[i];
            oneShopSpellDefines.Clear();
            foreach (var v in app.configData.shopItemConfigs)
                if (v.Value.Pos == cur.config.Pos)
                    oneShopSpellDefines.Add(v.Value, v.Value.Weight);
            var tmp = oneShopSpellDefines.CalcWeightSection();

            var boxId = tmp.ItemID;
            var boxConfigs = app.configData.boxByBoxIdConfigs[boxId];
            boxConfigs = boxConfigs.FindAll(box => box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0);
            if (boxConfigs.Count > 0)
            {
                var boxConfig = boxConfigs.GetItemByWeight();
                if (boxConfig.ItemId != 0)
                {
                    cur.id = tmp.ID;
                    cur.config = tmp;
                    cur.itemId = boxConfig.ItemId;
                    cur.level = boxConfig.Level;
                    cur.quality = boxConfig.Quality;
                    // A successful roll makes the slot buyable again.
                    cur.receiveStatus = 0;
                    cur.commit();
                }
            }
        }
        
        app.appData.shopItemsData.limitTime = app.updateSystem.localTime + app.configData.gameConfig[7].Value * 1000;
        app.appData.shopItemsData.commit();

        var arrayStr = JsonConvert.SerializeObject(app.appData.shopItemsData.shopItemDatas, Formatting.Indented);
        app.localStorageSystem.SetString("shop_items", arrayStr);
        app.localStorageSystem.SetFloat("shop_item_refresh_time", app.appData.shopItemsData.limitTime);
        result.Resolve(1);
        return result;
    }

    public void frameUpdate(float delta)
    {
    }

    public void secondUpdate()
    {
        // The deadline is set before Send runs, and Send sets it again from the current local
        // time.
        if (app.appData.shopItemsData.limitTime <= app.updateSystem.localTime)
        {
            app.appData.shopItemsData.limitTime = app.updateSystem.localTime + app.configData.gameConfig[7].Value * 1000;
            app.appData.shopItemsData.commit();
            Send();
        }
    }
}
