/*
 * Loads the inventory from the "item_info" key. Each saved item is relinked to its
 * configData.itemConfig entry, then its skills and attributes are rebuilt from that config. With
 * nothing stored, it creates one of each of eleven starter item IDs and saves the result. Config
 * must already be loaded, because itemConfig is indexed by each item's ID.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;

public class GetItemInfoCmd : MsgCmd
{
    public GetItemInfoCmd(GameApp _app) : base(_app)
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
        Promise<object> promise = new Promise<object>();
        string itemStr = app.localStorageSystem.GetString("item_info");

        if (!string.IsNullOrEmpty(itemStr))
        {
            app.appData.itemData = JsonConvert.DeserializeObject<ItemData>(itemStr);
            // 初始化物品配置档
            foreach (var item in app.appData.itemData.items)
            {
                // Dictionary indexing throws KeyNotFoundException if a saved item's ID is missing
                // from itemConfig.
                item.config = app.configData.itemConfig[item.ID];

                item.commit();

                SkillUtils.InitItemSkills(app, item);
                AttributeUtils.RefreshSingleAttribute(item);
            }
        }
        else
        {
            
            List<int> ids = new List<int>()
            {
                4001,11001,11002,11003,11004,11005,11006,11007,10001,10002,10003
            };

            for (int i = 0;i< ids.Count;i++)
            {
                var item = ItemUtils.CreateItem(app,ids[i],1,1,1);
                app.appData.itemData.AddItem(item);
                app.appData.itemData.commit();
            }
            new SaveItemInfoCmd(app).Send();
        }
        AppLog.Log?.Invoke("加载物品数据");
        app.cpsSystem.EventRequest("2005", "1");
        promise.Resolve(null);
        return promise;
    }
}
