/*
 * Re-rolls the position 4 chest when its timer runs out. secondUpdate compares woodTime with the
 * update system's local time and calls Send. Send replaces the first chest in the list, sets the
 * next deadline, and saves both the list and the deadline to local storage.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;
using UnityEngine;

public class RefreshShopBoxesCmd : MsgCmd, UpdateAble
{
    private Dictionary<ShopItemConfig, int> oneShopBoxDefines = new Dictionary<ShopItemConfig, int>();

    public RefreshShopBoxesCmd(GameApp _app) : base(_app)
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
        oneShopBoxDefines.Clear();
        // Draws from the configs held by shopBoxesData, not from configData.
        foreach (var v in app.appData.shopBoxesData.shopItemConfigs)
            if (v.Value.Pos == 4)
                oneShopBoxDefines.Add(v.Value, v.Value.Weight);
        var woodInfo = oneShopBoxDefines.CalcWeightSection();
        // list[0] must exist; on a fresh start, GetShopBoxesCmd puts the position 4 chest there.
        var shopBoxInfo = app.appData.shopBoxesData.list[0];
        shopBoxInfo.id = woodInfo.ID;
        shopBoxInfo.config = woodInfo;
        shopBoxInfo.commit();
        // The value of game config entry 7 is multiplied by 1000 and added to the local time. A
        // value of 3600 puts the deadline 3,600,000 ahead.
        app.appData.shopBoxesData.woodTime = app.updateSystem.localTime + app.configData.gameConfig[7].Value * 1000;
        app.appData.shopBoxesData.commit();

        var arrayStr = JsonConvert.SerializeObject(app.appData.shopBoxesData.list, Formatting.Indented);
        app.localStorageSystem.SetString("shop_boxes", arrayStr);
        app.localStorageSystem.SetFloat("shop_box_refresh_time", app.appData.shopBoxesData.woodTime);

        return null;
    }

    public void frameUpdate(float delta)
    {
    }

    public void secondUpdate()
    {
        // The deadline is set before Send is called, and Send computes it again from the current
        // local time. The woodTime setter raises TIME_CHANGE only when the value differs.
        if (app.appData.shopBoxesData.woodTime <= app.updateSystem.localTime)
        {
            app.appData.shopBoxesData.woodTime = app.updateSystem.localTime + app.configData.gameConfig[7].Value * 1000;
            app.appData.shopBoxesData.commit();
            Send();
        }
    }
}
