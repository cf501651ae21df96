/*
 * Persists app.appData.roleData as indented JSON under "role_info". GetRoleInfoCmd reads it back
 * and rebinds config, skills, attributes and equipped items. GetRoleInfoCmd and ResetIapDataCmd
 * call this after changing roles.
 */
using Newtonsoft.Json;
using RSG;
using UnityEngine;

public class SaveRoleInfoCmd : MsgCmd
{
    public SaveRoleInfoCmd(GameApp _app) : base(_app)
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

        app.localStorageSystem.SetString("role_info", JsonConvert.SerializeObject(app.appData.roleData, Formatting.Indented));
        promise.Resolve(null);
        AppLog.Log?.Invoke("保存角色数据");
        return promise;
    }
}
