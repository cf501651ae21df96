/*
 * Loads the dan reward entries from local storage key dan_info. When nothing is stored, it creates
 * one unclaimed entry per dan config and saves them. It then raises event 2009 and resolves with
 * null.
 */
using Newtonsoft.Json;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetDanRewardDataCmd : MsgCmd
{
    public GetDanRewardDataCmd(GameApp _app) : base(_app)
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
        string danRewardData = app.localStorageSystem.GetString("dan_info");
        if (!string.IsNullOrEmpty(danRewardData))
        {
            app.appData.danRewardData.list = JsonConvert.DeserializeObject<List<DanRewardInfo>>(danRewardData);
            for (int i = 0; i < app.appData.danRewardData.list.Count; i++)
            {
                var item = app.appData.danRewardData.list[i];
                // config is excluded from serialization, so it is looked up again by the stored
                // id.
                item.config = app.configData.danConfigs[item.id];
            }
        }
        else
        {
            // This path replaces the whole DanRewardData object, while the stored path replaces
            // only its list.
            app.appData.danRewardData = new DanRewardData();
            // Config keys are taken as 1 to Count: with 10 configs, the entries get ids 1 through
            // 10.
            for (int i = 1; i <= app.configData.danConfigs.Count; i++)
            {
                DanRewardInfo danRewardInfo = new DanRewardInfo();
                danRewardInfo.id = i;
                danRewardInfo.config = app.configData.danConfigs[i];
                danRewardInfo.state = false;
                danRewardInfo.commit();
                app.appData.danRewardData.list.Add(danRewardInfo);
            }
            new SaveUserDanInfoCmd(app).Send();
        }
        AppLog.Log?.Invoke("段位数据加载完成");

        // 段位奖励界面打开
        app.cpsSystem.EventRequest("2009", "1");
        result.Resolve(null);
        return result;

    }
}
