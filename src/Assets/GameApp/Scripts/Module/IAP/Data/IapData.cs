/*
 * Holds shop purchase and ad state. The display order and the orders list are excluded from
 * Newtonsoft.Json serialization, while products and counters are included. The two ad counters
 * raise their own change events only when the value changes. ChangeStatus raises a general status
 * event that purchase commands fire after changing products or orders. Lookups scan the lists in
 * order.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;


public class IapData : IData
{
    /// <summary>
    /// 商品id排序
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public List<string> productsList = new List<string>() { "product_3", "product_4", "product_1", "product_2" };
    /// <summary>
    /// 各订单状态
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public List<OrderInfo> orders = new List<OrderInfo>();

    public List<ProductInfo> products = new List<ProductInfo>();

    /// <summary>
    /// Set to 1 when product_1 is bought, then raised by IAPRewardCmd up to 7.
    /// </summary>
    public int IAP_Product2_Reward_Count = 0;

    /// <summary>
    /// Stays -1 until product_4 is bought, then holds DateTime.Now.Ticks from that purchase.
    /// </summary>
    public long IAP_Ad_Wipe_Time=-1;
    public const string TOTAL_AD_CHANGE = "TOTAL_AD_CHANGE";
    private int _totalAdCount;
    public int totalAdCount
    {
        get
        {
            return _totalAdCount;
        }
        set
        {
            // Assigning the same value raises no event; the same rule holds for todayAdCount.
            if (value != _totalAdCount)
            {
                _totalAdCount = value;
                changeProperty(TOTAL_AD_CHANGE);
            }
        }
    }

    public const string TODAY_AD_CHANGE = "TODAY_AD_CHANGE";
    private int _todayAdCount;
    public int todayAdCount
    {
        get
        {
            return _todayAdCount;
        }
        set
        {
            if (value != _todayAdCount)
            {
                _todayAdCount = value;
                changeProperty(TODAY_AD_CHANGE);
            }
        }
    }

    /// <summary>
    /// 获取商品信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ProductInfo GetProductByProductId(string id)
    {
        ProductInfo info = null;
        for (int i = 0; i < products.Count; i++)
        {
            // Returns the first product with a matching id, or null when none matches.
            if (products[i].productId == id)
            {
                info = products[i];
                break;
            }
        }
        return info;
    }

    /// <summary>
    /// 根据商品id获取订单数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public OrderInfo GetOrderByProductId(string id)
    {
        // Prefers a completed order: it returns the first Complete match, otherwise the last
        // match, or null. Orders [A Delivery, B Delivery] return B; [A Complete, B Delivery]
        // return A.
        OrderInfo order = null;
        for (int i = 0; i < orders.Count; i++)
        {
            if (orders[i].goods_name == id)
            {
                order = orders[i];
                if (order.game_status == OrderState.Complete)
                {
                    return order;
                }
            }
        }
        return order;
    }

    public OrderInfo GetOrderByOrder(string id)
    {
        // Returns the first order with this sp_order, or null.
        return orders.Find(o =>
        {
            return o.sp_order == id;
        });
    }

    public const string STATUS_CHANGE = "status-chang";
    /// <summary>
    /// Raises an event without changing any value. Purchase commands call this and then commit().
    /// </summary>
    public void ChangeStatus()
    {
        changeProperty(STATUS_CHANGE);
    }
}
