/*
 * The constructor marks this command retryable up to three times, and GetMain names the
 * "userapp/getwxToken" route. Send itself only reports event "2002" to cpsSystem and returns a
 * resolved promise.
 */
using Newtonsoft.Json;
using UnityEngine;
using Newtonsoft.Json.Linq;
using RSG;

public class GetTokenCmd : MsgCmd
{
    public GetTokenCmd(GameApp _app) : base(_app)
    {
        CanRetry = true;
        repeatTimes = 3;
    }
    public override string GetMain()
    {
        return "userapp/getwxToken";
    }
    public override void Receive(params object[] args)
    {

    }
    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        app.cpsSystem.EventRequest("2002", "1");
        promise.Resolve(null);

        return promise;
    }
}
