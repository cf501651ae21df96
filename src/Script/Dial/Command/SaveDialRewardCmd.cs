/*
 * Spends one free dial spin if any are left and commits the user info. It then stores the
 * remaining free count as JSON under the "dial_record" local storage key. The promise it returns
 * is already resolved.
 */
using RSG;
using System.Numerics;
using Newtonsoft.Json;

public class SaveDialRewardCmd : MsgCmd
{
    public SaveDialRewardCmd(GameApp _app) : base(_app)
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
        Promise<object> p = new Promise<object>();

        if (app.appData.userInfo.dialFree > 0)
        {
            app.appData.userInfo.dialFree--;
        }
        app.appData.userInfo.commit();
        app.localStorageSystem.SetString("dial_record",
                   JsonConvert.SerializeObject(app.appData.userInfo.dialFree, Newtonsoft.Json.Formatting.Indented));
        p.Resolve(null);
        return p;
    }

    
}
