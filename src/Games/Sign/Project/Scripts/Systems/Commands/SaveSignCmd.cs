/*
 * Writes the current app.appData.signInfo as indented JSON under sign_info, the key GetSignCmd
 * reads, and resolves at once with null.
 */
using System;
using Newtonsoft.Json;

public class SaveSignCmd : MsgCmd {
    public SaveSignCmd(GameApp _app) : base(_app) { }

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
        app.localStorageSystem.SetString("sign_info", JsonConvert.SerializeObject(app.appData.signInfo, Formatting.Indented));
        AppLog.Log("保存签到数据");
        p.Resolve(null);
        return  p;
    }
}
