/// <summary>
/// 内购商品的领取状态, 存在 iap_data 里
/// </summary>
public class ProductInfo : IData
{
    /// <summary>
    /// Either setter raises this only when its value really changes, so assigning the same value
    /// fires no event.
    /// </summary>
    public const string STATE_CHANGE = "STATE_CHANGE";

    public string productId;

    /// <summary>
    /// Both flags share STATE_CHANGE, so a listener has to read both flags to know which one
    /// changed.
    /// </summary>
    private bool _isAdReward = false;

    private bool _isIapRewarded = false;

    //看广告领取过
    public bool isAdReward
    {
        get { return _isAdReward; }
        set
        {
            if (_isAdReward != value)
            {
                _isAdReward = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    //购买领取过
    public bool isIapRewarded
    {
        get { return _isIapRewarded; }
        set
        {
            if (_isIapRewarded != value)
            {
                _isIapRewarded = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }
}
