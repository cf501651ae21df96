/*
 * Marks the product with id args[0] as rewarded by an ad, commits it, saves iap data and resolves
 * with "1". IAPRewardCmd accepts this flag in place of isIapRewarded for product_1.
 */
using Newtonsoft.Json;
using RSG;
using System;
using UnityEngine;

public class RewardProductCmd : MsgCmd
{
    public RewardProductCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        throw new NotImplementedException();
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        var productId = args[0].ToString();
        ProductInfo info = app.appData.iapData.GetProductByProductId(productId);
        info.isAdReward = true;
        info.commit();
        new SaveIapCmd(app).Send();
        promise.Resolve("1");
        return promise;
    }
}
