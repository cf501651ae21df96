/*
 * Loads the ad-count record from local storage key "adCountInfo" into app.appData.AdcountData.
 * When nothing is stored, it creates a fresh AdCountInfo and saves it at once through
 * SaveAdCountInfoCmd, so the next load takes the deserialize branch. The returned promise is
 * resolved before Send returns.
 */
using RSG;
using Newtonsoft.Json;

public class GetAdCountInfoCmd : MsgCmd
{
    public GetAdCountInfoCmd(GameApp _app) : base(_app)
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
        var adcountStr = app.localStorageSystem.GetString("adCountInfo");
        if (!string.IsNullOrEmpty(adcountStr))
        {
            app.appData.AdcountData = JsonConvert.DeserializeObject<AdCountInfo>(adcountStr);
            app.appData.AdcountData.commit();
        }
        else
        {
            app.appData.AdcountData = new AdCountInfo();
            new SaveAdCountInfoCmd(app).Send();
        }
        AppLog.Log?.Invoke("加载广告数据");
        promise.Resolve(null);
        return promise;
    }
}
