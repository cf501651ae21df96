/*
 * Runs a purchase and resolves with "1" or "0". Args are the product id and a price string
 * parsable as double. On a real device, it pays with a new GUID order id, stores the order as
 * Delivery, then requests delivery and settles each order the reply reports Complete. Off device,
 * a known product is completed and rewarded at once.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;
using System;
using LitJson;

public class BuyProductCmd : MsgCmd
{
    public BuyProductCmd(GameApp _app) : base(_app)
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
        string orderId = Guid.NewGuid().ToString();
        string productId = args[0].ToString();
        double price = double.Parse(args[1].ToString());
        if(app.platformSystem.realDevice)
        {
            Promise<object> promise = new Promise<object>();
            app.platformSystem.pay(orderId, productId, price).Then(v =>
            {
                // The pay result is split on '|'. Field 0 is "1" on success, and field 2 is the
                // platform order id used for delivery and for later lookups.
                string[] result = v.ToString().Split('|');
                if (result[0] == "1")
                {
                    OrderInfo info1 = new OrderInfo();
                    info1.cp_order = orderId;
                    info1.sp_order = result[2].ToString();
                    // The order stays Delivery until the delivery reply below reports it Complete.
                    info1.game_status = OrderState.Delivery;
                    info1.goods_name = productId;
                    app.appData.iapData.orders.Add(info1);
                    app.platformSystem.Delivery(result[2].ToString()).Then(r =>
                    {
                        // The reply is a JSON list of orders. Any stored order whose sp_order
                        // appears as Complete is settled, not only the one just bought.
                        List<OrderInfo> list = JsonMapper.ToObject<List<OrderInfo>>(r.ToString());
                        list.ForEach(o =>
                        {
                            OrderInfo info = app.appData.iapData.GetOrderByOrder(o.sp_order);
                            if (info != null && o.game_status == OrderState.Complete)
                            {
                                info.game_status = OrderState.Complete;
                                ProductInfo product = app.appData.iapData.GetProductByProductId(info.goods_name);
                                if (product != null)
                                {
                                    product.isIapRewarded = true;
                                    product.commit();
                                }
                                new SaveIapCmd(app).Send();
                            }
                        });
                        app.appData.iapData.ChangeStatus();
                        app.appData.iapData.commit();
                        // Resolves "1" once a delivery reply arrives, even if no listed order was
                        // Complete.
                        promise.Resolve("1");
                    });
                }
                else
                {
                    promise.Resolve("0");
                }
            });
            return promise;
        }
        else
        {
            Promise<object> promise = new Promise<object>();
            var product1 = app.appData.iapData.GetProductByProductId(args[0].ToString());
            if (product1 == null)
            {
                // An unknown product id records no order or reward but still resolves "1".
                promise.Resolve("1");
            }
            else
            {
                OrderInfo info = new OrderInfo();
                info.cp_order = orderId;
                info.game_status = OrderState.Complete;
                info.goods_name = args[0].ToString();
                app.appData.iapData.orders.Add(info);
                product1.isIapRewarded = true;
                product1.commit();
                new SaveIapCmd(app).Send();
                promise.Resolve("1");
                app.appData.iapData.ChangeStatus();
                app.appData.iapData.commit();
            }
            return promise;
        }
    }
}
