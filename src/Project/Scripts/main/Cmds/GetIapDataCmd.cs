/*
 * Loads in-app purchase data from the "iap_data" key and makes sure app.appData.iapData.products
 * holds a ProductInfo for each id in productsList. A stored record is deserialized and then topped
 * up with entries for any ids it lacks. With nothing stored, a new IapData gets one fresh entry
 * per id. ThirdLoginCmd runs this before fetching orders, so the products list is in place when
 * orders are matched to it.
 */
using System;
using Newtonsoft.Json;
using RSG;

public class GetIapDataCmd : MsgCmd
{
    public GetIapDataCmd(GameApp _app) : base(_app)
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

        string iapDataStr = app.localStorageSystem.GetString("iap_data");
        if (!string.IsNullOrEmpty(iapDataStr))
        {
            app.appData.iapData = JsonConvert.DeserializeObject<IapData>(iapDataStr);
            app.appData.iapData.commit();
            // The count check is a shortcut: when products already has at least as many entries as
            // productsList, no id is looked up.
            if(app.appData.iapData.products.Count< app.appData.iapData.productsList.Count)
            {
                for(int i = 0; i< app.appData.iapData.productsList.Count;i++)
                {
                    var info = app.appData.iapData.GetProductByProductId(app.appData.iapData.productsList[i]);
                    if(info == null)
                    {
                        info = new ProductInfo();
                        info.productId = app.appData.iapData.productsList[i];
                        app.appData.iapData.products.Add(info);
                        new SaveIapCmd(app).Send();
                    }
                }
            }
        }
        else
        {
            app.appData.iapData = new IapData();
            for (int i = 0; i < app.appData.iapData.productsList.Count; i++)
            {
                ProductInfo info = new ProductInfo();
                info.productId = app.appData.iapData.productsList[i];
                app.appData.iapData.products.Add(info);
            }
        }


        AppLog.Log?.Invoke("加载内购数据");
        promise.Resolve(null);
        return promise;
    }
}
