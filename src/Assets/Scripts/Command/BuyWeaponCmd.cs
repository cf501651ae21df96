/*
 * Buys one equipment item by config ID, paying with diamonds or with gold. Send expects args[0] as
 * the int item ID and args[1] as a bool that selects diamond payment. It finds the owned item
 * record or creates one, deducts the price, raises the item's buy count and places a new equip
 * prop with count 1 into an empty merge slot. It then saves merge and user data. The promise it
 * returns is already resolved with the ItemInfo when Send returns, before those saves finish.
 */
using LitJson;
using System.Numerics;
using RSG;
using UnityEngine;

public class BuyWeaponCmd : MsgCmd
{
    public BuyWeaponCmd(GameApp _app) : base(_app)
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
        var itemId = (int)args[0];
        var diamond = (bool)args[1];
        Promise<object> p = new Promise<object>();
        ItemInfo info;
        info = app.appData.itemData.items.Find((item) =>
        {
            return item.config.ID == itemId;
        });
        // An unowned item gets a record with count 1, which is added, committed and saved first,
        // so info.ID and info.config exist for pricing below.
        if (info == null)
        {
            info = ItemUtils.CreateItem(app, itemId, 1, 0, 0);
            app.appData.itemData.AddItem(info);
            app.appData.itemData.commit();
            //存储信息
            new SaveItemInfoCmd(app).Send();
        }
        // Diamonds are an integer subtracted directly. Coin is held as a decimal string, so the
        // gold branch parses it to BigInteger, subtracts and stores the string back.
        if (diamond)
        {
            //使用钻石购买
            var priceConfig = app.configData.gameConfig[36].Value;
            //扣除钻石
            app.appData.userInfo.diamonds -= app.appData.mergeData.GetDiamondPrice(info.ID, info.config.Diamond, priceConfig);
        }
        else
        {
            //使用金币购买
            app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) - app.appData.mergeData.GetCurrentPrice(info.ID, info.config.Gold)).ToString();
        }
        //保存数值
        app.appData.userInfo.commit();
        //购买物品数量加一
        app.appData.mergeData.ChangeBuyCount(info.ID);
        // The buy count is raised only after the price has been read above, so this purchase is
        // charged at the pre-increment count.
        app.appData.mergeData.commit();
        PropItemInfo item = new PropItemInfo(ItemType.Equip, info.ID, 1);
        item.config = info.config;
        //放入空位
        var emptySlot = app.appData.mergeData.GetEmptySlot();
        emptySlot.propItemInfo = item;
        emptySlot.time = 0;
        emptySlot.commit();

        //存储信息
        new SaveMergeCmd(app).Send();
        new SaveUserInfoCmd(app).Send().Then((res) =>
        {
            app.appData.userInfo.commit();
        });
        p.Resolve(info);
        return p;
    }
}
