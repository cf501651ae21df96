/*
 * Grants the next product_1 bonus installment. If product_1 was rewarded by ad or purchase and
 * fewer than 7 installments have been counted, it adds 288 diamonds and 3 of item 20001. It then
 * raises IAP_Product2_Reward_Count and saves iap, item and user data. The promise always resolves
 * with null.
 */
using RSG;
using System;

public class IAPRewardCmd : MsgCmd
{
    public IAPRewardCmd(GameApp _app) : base(_app)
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
        var product = app.appData.iapData.GetProductByProductId("product_1");
        if(!product.isAdReward&&!product.isIapRewarded)
        {
            promise.Resolve(null);
            return promise;
        }
        // Buying product_1 sets the counter to 1, so grants happen at counts 1 through 6: six
        // grants after the purchase.
        if (app.appData.iapData.IAP_Product2_Reward_Count<7)
        {
            app.appData.userInfo.diamonds += 288;
            app.appData.userInfo.commit();
            var itemInfo = app.appData.itemData.GetItemByConfigId(20001);
            // With no item 20001, a new item holding 3 is added. Otherwise, the existing item's
            // count is raised and itemData.ItemChange is called.
            if (itemInfo == null)
            {
                itemInfo = ItemUtils.CreateItem(app, 20001, 3, 0, 0);
                app.appData.itemData.AddItem(itemInfo);
            }
            else
            {
                itemInfo.count += 3;
                app.appData.itemData.ItemChange();
            };
            app.appData.itemData.commit();
            app.appData.iapData.IAP_Product2_Reward_Count++;
            new SaveIapCmd(app).Send();
            new SaveItemInfoCmd(app).Send();
            new SaveUserInfoCmd(app).Send();
        }
        promise.Resolve(null);
        return promise;
    }
}
