/*
 * Receives native messages on a scene object and resolves the promise each request left here. It
 * converts payment and delivery results into the formats callers expect. Paid but undelivered
 * channel orders are tracked in _deliveryOrders, which the order-list and pay callbacks fill and a
 * successful delivery drains.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;
using UnityEngine;

/// <summary>
/// 接收原生（Android）消息的对象，场景中名为 "Android_Call"。
/// PlatformSystem 发起原生调用前把等待结果的 Promise 放在这里，原生层通过 UnitySendMessage 回调下面的方法。
/// </summary>
public class Android_Call : MonoBehaviour
{
    public Promise<object> orderPromise;
    public Promise<object> payPromise;
    public Promise<object> deliveryPromise;
    public Promise<object> videoPromise;

    private const string SUCCEED = "1";

    /// <summary>
    /// 已支付、等待发货的渠道订单号
    /// </summary>
    private List<string> _deliveryOrders = new List<string>();

    /// <summary>
    /// 订单列表回调：json 为订单数组，未发货的订单记下等待发货
    /// </summary>
    public void OrderListCallBack(string json)
    {
        AppLog.Log("订单列表回调 : " + json);
        // If deserialization yields null, tracking stays unchanged but the json is still passed
        // on.
        List<OrderInfo> orders = JsonConvert.DeserializeObject<List<OrderInfo>>(json);
        if (orders != null)
        {
            orders.ForEach(o =>
            {
                // Only pending orders that are not already tracked are added, so repeated order
                // lists do not duplicate ids.
                if (o.game_status == OrderState.Pending && !_deliveryOrders.Contains(o.sp_order))
                {
                    _deliveryOrders.Add(o.sp_order);
                }
            });
        }
        Answer(ref orderPromise, json);
    }

    /// <summary>
    /// 支付回调："1|cp_order|sp_order" 或 "1" 为已支付，"0" 为未支付。
    /// 结果以 "状态|cp_order|sp_order" 交给 pay 的调用者。
    /// </summary>
    public void PayCallBack(string result)
    {
        AppLog.Log("支付回调 : " + result);
        string[] parts = result.Split('|');
        string answer;
        if (parts[0] == SUCCEED)
        {
            // Example: "1|A|B" records B and answers "1|A|B"; a bare "1" records a new GUID and
            // answers "1||" plus that GUID; "0" answers "0".
            string spOrder = parts.Length > 2 ? parts[2] : Guid.NewGuid().ToString();
            string cpOrder = parts.Length > 1 ? parts[1] : "";
            _deliveryOrders.Add(spOrder);
            answer = SUCCEED + "|" + cpOrder + "|" + spOrder;
        }
        else
        {
            answer = parts[0];
        }
        Answer(ref payPromise, answer);
    }

    /// <summary>
    /// 发货回调：原生给出订单数组（json）时原样交出；
    /// "1"/"0" 时交出等待发货的订单，发货成功为 Complete，否则仍为 Pending。
    /// </summary>
    public void DeliveryCallBack(string result)
    {
        AppLog.Log("发货回调 : " + result);
        string json = result;
        // An array means native sent order states: completed orders stop being tracked, and the
        // json passes through unchanged.
        if (result.TrimStart().StartsWith("["))
        {
            List<OrderInfo> orders = JsonConvert.DeserializeObject<List<OrderInfo>>(result);
            orders.ForEach(o =>
            {
                if (o.game_status == OrderState.Complete)
                {
                    _deliveryOrders.Remove(o.sp_order);
                }
            });
        }
        else
        {
            bool delivered = result == SUCCEED;
            List<OrderInfo> orders = new List<OrderInfo>();
            // Example: tracked orders X and Y with result "1" both come out as Complete and the
            // list is emptied; with "0" both come out as Pending and are kept.
            _deliveryOrders.ForEach(id =>
            {
                OrderInfo info = new OrderInfo();
                info.sp_order = id;
                info.game_status = delivered ? OrderState.Complete : OrderState.Pending;
                orders.Add(info);
            });
            if (delivered)
            {
                _deliveryOrders.Clear();
            }
            json = JsonConvert.SerializeObject(orders);
        }
        Answer(ref deliveryPromise, json);
    }

    /// <summary>
    /// 激励视频回调："1" 为播放完毕，"0" 为未看完或失败
    /// </summary>
    public void VideoCallBack(string result)
    {
        AppLog.Log("视频回调 : " + result);
        Answer(ref videoPromise, result);
    }

    /// <summary>
    /// 把结果交给等待的 Promise（只交一次）
    /// </summary>
    private static void Answer(ref Promise<object> waiting, string result)
    {
        // The field is cleared before Resolve, so each promise is answered only once and a new
        // promise stored by a resolve handler is not wiped.
        Promise<object> promise = waiting;
        waiting = null;
        if (promise != null)
        {
            promise.Resolve(result);
        }
    }
}
