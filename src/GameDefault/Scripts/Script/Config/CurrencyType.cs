/// <summary>
/// 商品的支付方式
/// </summary>
public enum CurrencyType
{
    Coin = 1,     //金币
    Diamond = 2,  //钻石
    Free = 3,     //免费
    Vedio = 4,    //看视频
}
