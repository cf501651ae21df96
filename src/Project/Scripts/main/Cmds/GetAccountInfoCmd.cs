/*
 * Gets the account from the platform layer, stores it on the device system and resolves the
 * returned promise with it; a failed platform call rejects that promise.
 */
using RSG;
using Newtonsoft.Json;

public class GetAccountInfoCmd : MsgCmd
{
    public GetAccountInfoCmd(GameApp _app) : base(_app)
    {

    }
    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        app.platformSystem.GetAccountInfo().Then(info =>
        {
            //原生返回账号 json 或账号 id
            AccountInfo accountInfo;
            // A reply that starts with a brace once leading blanks are skipped is read as account
            // JSON; any other reply is taken as the bare id.
            if (info.TrimStart().StartsWith("{"))
            {
                accountInfo = JsonConvert.DeserializeObject<AccountInfo>(info);
            }
            else
            {
                accountInfo = new AccountInfo();
                accountInfo.id = info;
            }
            AppLog.Log("账号 : " + accountInfo.id);
            app.deviceSystem.accountInfo = accountInfo;
            promise.Resolve(accountInfo);
        }).Catch(ex => promise.Reject(ex));
        return promise;
    }
}
