/*
 * Reconciles purchase orders reported by the platform with local IAP state. Every fetched order is
 * appended to iapData.orders. Completed orders mark their product as rewarded, and pending orders
 * are collected and sent together to Delivery. For each order Delivery reports complete, the
 * stored order is marked complete, its product is flagged rewarded, and IAPProductCmd is sent with
 * the product name. The returned promise resolves after this pass, or rejects if either platform
 * call fails.
 */
using System.Collections.Generic;
using System.Linq;
using RSG;
using LitJson;

public class GetOrderListCmd : MsgCmd
{
    public GetOrderListCmd(GameApp _app) : base(_app)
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
        this.app.platformSystem.GetOrderList().Then(result => {
            var orderList = JsonMapper.ToObject<List<OrderInfo>>(result.ToString());
            List<string> orders = new List<string>();
            for (int i = 0; i < orderList.Count; i++)
            {
                this.app.appData.iapData.orders.Add(orderList[i]);
                if (orderList[i].game_status == OrderState.Pending)
                {
                    // Pending orders are keyed by sp_order. For example, with orders A and B
                    // pending, Delivery receives "A,B".
                    orders.Add(orderList[i].sp_order);
                }
                else if(orderList[i].game_status == OrderState.Complete)
                {
                    // The order's goods_name serves as the product id.
                    var ProductInfo = this.app.appData.iapData.GetProductByProductId(orderList[i].goods_name);
                    if(ProductInfo!=null)
                    {
                        ProductInfo.isIapRewarded = true;
                        ProductInfo.commit();
                    }
                }
            }
            if (orders.Count > 0)
            {
                this.app.platformSystem.Delivery(string.Join(",",orders)).Then(v => {
                    orderList = JsonMapper.ToObject<List<OrderInfo>>(v.ToString());
                    orderList.ForEach(o =>
                    {
                        // This finds the copy appended to iapData.orders above, so setting its
                        // status updates the stored order list itself.
                        var i = this.app.appData.iapData.GetOrderByOrder(o.sp_order);
                        if(i!= null && o.game_status == OrderState.Complete)
                        {
                            var ProductInfo = this.app.appData.iapData.GetProductByProductId(i.goods_name);
                            if (ProductInfo != null)
                            {
                                ProductInfo.isIapRewarded = true;
                                ProductInfo.commit();
                            }
                            i.game_status = OrderState.Complete;

                            new IAPProductCmd(this.app).Send(i.goods_name);

                        }
                    });
                    promise.Resolve(null);
                }).Catch(ex => promise.Reject(ex));
            }
            else
            {
                promise.Resolve(null);
            }
        }).Catch(ex => promise.Reject(ex));
        return promise;
    }
}
