/*
 * Saves guide progress locally. Send serializes app.appData.guideData as indented JSON with
 * Newtonsoft.Json, stores it under the key "Guide" through localStorageSystem, and returns a
 * promise already resolved with null.
 */
using Newtonsoft.Json;
using RSG;
using System;
using UnityEngine;

public class SaveGuideDataCmd : MsgCmd
{
    public SaveGuideDataCmd(GameApp _app) : base(_app)
    {
    }

    public void frameUpdate(float delta)
    {
    }

    public override string GetMain()
    {
        return "api/updateUserInfo";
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
        app.localStorageSystem.SetString("Guide", JsonConvert.SerializeObject(app.appData.guideData, Formatting.Indented));
        promise.Resolve(null);
        return promise;
    }
}
