/*
 * Writes the dan reward list as indented JSON to local storage key dan_info, which
 * GetDanRewardDataCmd reads back; each entry's config is left out and relinked on load. Resolves
 * at once with null.
 */
using Newtonsoft.Json;
using RSG;
using System;
using UnityEngine;

public class SaveUserDanInfoCmd : MsgCmd
{
    public SaveUserDanInfoCmd(GameApp _app) : base(_app)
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
        throw new NotImplementedException();
    }
    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        var result = new Promise<object>();
        string danRewardData = JsonConvert.SerializeObject(app.appData.danRewardData.list, Newtonsoft.Json.Formatting.Indented);
        app.localStorageSystem.SetString("dan_info", danRewardData);
        result.Resolve(null);
        return result;
    }
}
