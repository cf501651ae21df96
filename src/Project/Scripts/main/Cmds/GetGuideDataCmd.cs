/*
 * Loads guide progress from the "Guide" storage key into app.appData.guideData. If nothing is
 * stored, it sets guideIndex to 0 on the existing object and saves it. Either way it logs, sends
 * event "2012" to cpsSystem and returns a promise that is already resolved.
 */
using RSG;
using Newtonsoft.Json;

public class GetGuideDataCmd : MsgCmd
{
    public GetGuideDataCmd(GameApp _app) : base(_app)
    {

    }
    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        var guideStr = app.localStorageSystem.GetString("Guide");
        if (!string.IsNullOrEmpty(guideStr))
        {
            app.appData.guideData = JsonConvert.DeserializeObject<GuideData>(guideStr);
            app.appData.guideData.commit();
        }
        else
        {
            app.appData.guideData.guideIndex = 0;
            app.appData.guideData.commit();
            new SaveGuideDataCmd(app).Send();
        }
        AppLog.Log?.Invoke("加载新手数据");
        app.cpsSystem.EventRequest("2012", "1");
        promise.Resolve(null);
        return promise;
    }
}
