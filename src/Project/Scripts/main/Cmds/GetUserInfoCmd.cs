/*
 * Loads the player profile from "user_info", or fills the existing userInfo with first-run
 * defaults and saves them. On load, selectRoleId is reset to the stored roldId, so the selected
 * role always starts as the saved one. On first run, starting coin, diamonds, free dial uses and
 * free skill uses come from gameConfig entries 1, 2, 37 and 44.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using RSG;

public class GetUserInfoCmd : MsgCmd
{
    public GetUserInfoCmd(GameApp _app) : base(_app)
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

        string user_data = app.localStorageSystem.GetString("user_info");

        if (!string.IsNullOrEmpty(user_data))
        {
            app.appData.userInfo = JsonConvert.DeserializeObject<UserInfo>(user_data);
            app.appData.userInfo.selectRoleId = app.appData.userInfo.roldId;
            app.appData.userInfo.commit();
        }
        else
        {
            // coin is held as a string, so the config value is formatted with ToString, while
            // diamonds is cast to int.
            app.appData.userInfo.coin = app.configData.gameConfig[1].Value.ToString();
            app.appData.userInfo.diamonds = (int)app.configData.gameConfig[2].Value;
            // All three times use local-time ticks (100-nanosecond units), and each reads the
            // clock separately.
            app.appData.userInfo.registTime = DateTime.Now.Ticks;
            app.appData.userInfo.lastLoginTime = DateTime.Now.Ticks;
            app.appData.userInfo.lastOfflineTime = DateTime.Now.Ticks;
            app.appData.userInfo.exp = 0;
            app.appData.userInfo.level = 1;
            app.appData.userInfo.Dan = 1;
            app.appData.userInfo.DanStar = 0;
            app.appData.userInfo.nick = "你";
            app.appData.userInfo.roldId = 101;
            app.appData.userInfo.selectRoleId = 101;
            app.appData.userInfo.guideId = 0;
            app.appData.userInfo.offLineCoin = 0;
            app.appData.userInfo.dialFree = (int)app.configData.gameConfig[37].Value;

            app.appData.userInfo.freeAllSkillTimes = (int)app.configData.gameConfig[44].Value;

            app.appData.userInfo.TrueWeaponID = 11001;

            app.appData.userInfo.commit();
                        
            new SaveUserInfoCmd(app).Send();

        }
        AppLog.Log?.Invoke("加载玩家数据");
        app.cpsSystem.EventRequest("2003", "1");
        promise.Resolve(null);

        return promise;
    }
}
