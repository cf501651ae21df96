/*
 * Serializes app.appData.battleResultBoxData to indented JSON under "BattleResultBox", the key
 * GetBattleResultBoxDataCmd reads on startup, and returns a promise that is already resolved.
 */
using RSG;
using UnityEngine;
using Newtonsoft.Json;

public class SaveBattleResultBoxDataCmd : MsgCmd
{
    public SaveBattleResultBoxDataCmd(GameApp _app) : base(_app)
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

        app.localStorageSystem.SetString("BattleResultBox", JsonConvert.SerializeObject(app.appData.battleResultBoxData, Formatting.Indented));
        promise.Resolve(null);

        AppLog.Log?.Invoke("结算宝箱数据");
        return promise;
    }
}
