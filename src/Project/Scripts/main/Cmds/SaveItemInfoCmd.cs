/*
 * Persists app.appData.itemData as indented JSON under "item_info". On the next load,
 * GetItemInfoCmd relinks each item's config and rebuilds its skills and attributes from that
 * config.
 */
using Newtonsoft.Json;
using RSG;
using UnityEngine;

public class SaveItemInfoCmd : MsgCmd
{
    public SaveItemInfoCmd(GameApp _app) : base(_app)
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
        AppLog.Log?.Invoke("保存物品数据");
        Promise<object> promise = new Promise<object>();

        app.localStorageSystem.SetString("item_info", JsonConvert.SerializeObject(app.appData.itemData, Formatting.Indented));
        promise.Resolve(null);
        return promise;
    }
}
