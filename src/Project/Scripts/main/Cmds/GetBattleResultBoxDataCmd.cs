/*
 * Restores the battle-result box state from the "BattleResultBox" storage key, or on first run
 * builds three default boxes from game config and saves them. Each default box N (1 to 3) reads
 * its maxExp from gameConfig[56+N] and its ItemID from gameConfig[59+N]. For example, box 2 uses
 * entries 58 and 61.
 */
using RSG;
using Newtonsoft.Json;

public class GetBattleResultBoxDataCmd : MsgCmd
{
    public GetBattleResultBoxDataCmd(GameApp _app) : base(_app)
    {

    }
    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        var str = app.localStorageSystem.GetString("BattleResultBox");
        if (!string.IsNullOrEmpty(str))
        {
            app.appData.battleResultBoxData = JsonConvert.DeserializeObject<BattleResultBoxData>(str);
            app.appData.battleResultBoxData.commit();
        }
        else
        {
            // The defaults go into the existing battleResultBoxData object, not a new one, so they
            // are appended to whatever boxList already holds.
            BattleResultBoxData data = app.appData.battleResultBoxData;
            BattleresultboxInfo info = new BattleresultboxInfo();
            info.ID = 1;
            info.maxExp = app.configData.gameConfig[57].Value;
            info.ItemID = app.configData.gameConfig[60].Value;
            info.exp = 0;
            data.boxList.Add(info);
            info = new BattleresultboxInfo();
            info.ID = 2;
            info.maxExp = app.configData.gameConfig[58].Value;
            info.ItemID = app.configData.gameConfig[61].Value;
            info.exp = 0;
            data.boxList.Add(info);
            info = new BattleresultboxInfo();
            info.ID = 3;
            info.maxExp = app.configData.gameConfig[59].Value;
            info.ItemID = app.configData.gameConfig[62].Value;
            info.exp = 0;
            data.boxList.Add(info);
            // The index starts at the first box, and the data is saved right away so later loads
            // read it back.
            data.index = 0;
            new SaveBattleResultBoxDataCmd(app).Send();
        }
        AppLog.Log?.Invoke("结算宝箱数据");
        promise.Resolve(null);
        return promise;
    }
}
