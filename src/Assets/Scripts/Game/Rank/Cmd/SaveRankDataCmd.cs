/*
 * Writes the whole RankData as indented JSON to local storage under "rank", where GetRankDataCmd
 * reads it on load; the promise is resolved before Send returns.
 */
using RSG;
using System;

public class SaveRankDataCmd: MsgCmd
{
     
    public SaveRankDataCmd(GameApp _app): base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        throw new NotImplementedException();
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        app.localStorageSystem.SetString("rank", Newtonsoft.Json.JsonConvert.SerializeObject(app.appData.rankData, Newtonsoft.Json.Formatting.Indented));
        promise.Resolve(null);
        return promise;
    }
}
