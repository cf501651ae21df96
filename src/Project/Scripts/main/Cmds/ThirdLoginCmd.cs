/*
 * Runs the login-time data steps in order: IAP data is loaded first, then, only on a real device,
 * account info and the platform order list are fetched side by side. The returned promise resolves
 * when all of those finish. If any fails, the error is logged and the promise rejects.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;
using Newtonsoft.Json;
using LitJson;
using System.Linq;

public class ThirdLoginCmd : MsgCmd
{
    public const string LOGIN_SUCCEED = "1";
    public const string LOGIN_FAIL = "0";

    public ThirdLoginCmd(GameApp _app) : base(_app)
    {

    }
    public void frameUpdate(float delta)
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
        new GetIapDataCmd(app).Send().Then(res =>
        {
            var promises = new List<IPromise<object>>();
            if (app.platformSystem.realDevice)
            {
                promises.Add(new GetAccountInfoCmd(app).Send());
                promises.Add(new GetOrderListCmd(app).Send());
            }
            // Off device the list is empty, so only the IAP load comes before resolving.
            Promise<object>.All(promises).Then(v => {
                promise.Resolve(null);
            }).
            Catch(err => {
                AppLog.LogError?.Invoke(err.Message);
                promise.Reject(err);
            });
        });

        return promise;
    }
}
