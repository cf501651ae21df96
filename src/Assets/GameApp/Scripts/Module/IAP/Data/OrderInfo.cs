/// <summary>
/// 一笔内购订单, 由安卓端订单列表/发货结果(json)解析而来
/// </summary>
public class OrderInfo
{
    //游戏生成的订单号
    public string cp_order;
    //渠道订单号
    public string sp_order;
    //商品id
    public string goods_name;
    public OrderState game_status;
}
