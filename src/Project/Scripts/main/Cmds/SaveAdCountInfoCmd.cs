/*
 * Writes app.appData.AdcountData as indented JSON to the "adCountInfo" key, the same key
 * GetAdCountInfoCmd reads back. The promise is resolved right after the write call.
 */
using RSG;
using UnityEngine;
using Newtonsoft.Json;

public class SaveAdCountInfoCmd : MsgCmd
{
    public SaveAdCountInfoCmd(GameApp _app) : base(_app)
    {

    }
    public void frameUpdate(float delta)
    {
        
    }
    public override string GetMain()
    {
        return "";
    }
    public override string GetSub()
    {
        return "";
    }
    public override void Receive(params object[] args)
    {

    }
    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        app.localStorageSystem.SetString("adCountInfo", JsonConvert.SerializeObject(app.appData.AdcountData, Formatting.Indented));
        promise.Resolve(null);
        return promise;
    }
}
