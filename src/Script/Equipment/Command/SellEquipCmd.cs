/*
 * Removes each listed item from the item data and sums their config Price; for example, prices 10,
 * 20 and 5 give 35 diamonds. The item data is committed and saved, the total is added to the
 * user's diamonds, and user info is saved. The promise resolves at once.
 */
using RSG;
using System.Collections.Generic;
using System.Numerics;
public class SellEquipCmd : MsgCmd {
    public SellEquipCmd(GameApp _app) : base(_app) {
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
        List<ItemInfo> recycleEquipInfos = args[0] as List<ItemInfo>;
        Promise<object> p = new Promise<object>();

        int diamonds = 0;
        for (int i = 0; i < recycleEquipInfos.Count; i++)
        {
            app.appData.itemData.RemoveItem(recycleEquipInfos[i]);
            diamonds += recycleEquipInfos[i].config.Price; ;
        }
        app.appData.itemData.commit();
        new SaveItemInfoCmd(app).Send();
        app.appData.userInfo.diamonds += diamonds;
        app.appData.userInfo.commit();
        new SaveUserInfoCmd(app).Send();
        p.Resolve(null);
        return p;
    }
}
