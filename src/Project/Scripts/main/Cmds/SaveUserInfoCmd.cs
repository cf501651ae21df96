/*
 * Stamps userInfo.lastOfflineTime with the current local ticks, then writes userInfo as indented
 * JSON under "user_info". Every save therefore refreshes that time, including the first-run save
 * from GetUserInfoCmd.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using RSG;

public class SaveUserInfoCmd : MsgCmd
{
    public SaveUserInfoCmd(GameApp _app) : base(_app)
    {

    }

    public void frameUpdate(float delta)
    {
        
    }

    public override string GetMain()
    {
        return "api/updateUserInfo";
    }

    public override void Receive(params object[] args)
    {

    }


    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();

        app.appData.userInfo.lastOfflineTime = DateTime.Now.Ticks;
        app.localStorageSystem.SetString("user_info", JsonConvert.SerializeObject(app.appData.userInfo, Formatting.Indented));
        promise.Resolve(null);

        return promise;
    }
}
