/// <summary>
/// 订单状态(安卓端订单列表里的 game_status)
/// </summary>
public enum OrderState
{
    Pending = 0,   //已支付, 等待发货
    Delivery = 1,  //发货中
    Complete = 2,  //已发货
}
