/*
 * Serializes the whole weapon skin data as indented JSON into local storage key WeaponSkin, the
 * key GetDepotDataCmd reads. Returns a promise already resolved with null.
 */
using UnityEngine;

using RSG;

using Newtonsoft.Json;
public class SaveDepotDataCmd : MsgCmd
{
    public SaveDepotDataCmd(GameApp _app) : base(_app)
    {

    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        throw new System.NotImplementedException();
    }
    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        var result = new Promise<object>();
        string weaponSkinDataStr = JsonConvert.SerializeObject(app.appData.weaponSkinData, Newtonsoft.Json.Formatting.Indented);
        app.localStorageSystem.SetString("WeaponSkin", weaponSkinDataStr);
        result.Resolve(null);
        AppLog.Log?.Invoke("保存武器皮肤数据");
        return result;
    }
}
