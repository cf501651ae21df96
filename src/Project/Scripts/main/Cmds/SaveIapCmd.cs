/*
 * Stores app.appData.iapData as indented JSON under "iap_data", the key GetIapDataCmd loads, so
 * the products and their reward flags survive a restart. The promise is resolved before Send
 * returns.
 */
using RSG;
using UnityEngine;
using Newtonsoft.Json;

public class SaveIapCmd : MsgCmd
{
    public SaveIapCmd(GameApp _app) : base(_app)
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
        app.localStorageSystem.SetString("iap_data", JsonConvert.SerializeObject(app.appData.iapData, Formatting.Indented));
        promise.Resolve(null);
        return promise;
    }
}
