/*
 * Loads sign data from local storage under sign_info into app.appData.signInfo. When nothing is
 * stored, it creates a record with group 1 and day 0 and saves it. It then reports an event and
 * resolves with null.
 */
using System;
using Newtonsoft.Json;

public class GetSignCmd : MsgCmd {
    public GetSignCmd(GameApp _app) : base(_app) { }

    public override string GetMain() {
        return "";
    }

    public override string GetSub() {
        throw new NotImplementedException();
    }

    public override void Receive( params object[] args) {

    }

    public override RSG.IPromise<object> Send( params object[] args) {
        var p = new RSG.Promise<object>();
        string json =  app.localStorageSystem.GetString("sign_info");
        if(!string.IsNullOrEmpty(json)) {
            // Assigning a new instance means handlers registered on the old SignInfo stay on that
            // object.
            app.appData.signInfo = JsonConvert.DeserializeObject<SignInfo>(json);
        } else {
            app.appData.signInfo = new SignInfo();
            app.appData.signInfo.group = 1;
            app.appData.signInfo.day = 0;
            new SaveSignCmd(app).Send();
        }
        AppLog.Log("加载签到数据");
        app.cpsSystem.EventRequest("2007","1");
        p.Resolve(null);
        return  p;
    }
}
