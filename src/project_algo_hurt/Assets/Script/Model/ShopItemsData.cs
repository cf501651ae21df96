/*
 * Shared limited-time shop state: the item list, the refresh deadline limitTime, and the daily
 * free purchase count. Each setter raises its own event, TIME_CHANGE or FREE_COUNT_CHANGE, only
 * when the value actually changes.
 */
using System.Collections.Generic;

public class ShopItemsData : IData
{
    public static string TIME_CHANGE = "time-change";

    public static string FREE_COUNT_CHANGE = "free-count-change";

    public List<ShopItemInfo> shopItemDatas;

    public int refreshCount;

    /// <summary>
    /// Deadline in the same units as the update system's local time; RefreshShopItemsCmd checks it
    /// every second.
    /// </summary>
    private long _limitTime;

    private int _ShopItemFreeCount;

    public long limitTime
    {
        get { return _limitTime; }
        set
        {
            if (_limitTime != value)
            {
                _limitTime = value;
                changeProperty(TIME_CHANGE);
            }
        }
    }

    public int ShopItemFreeCount
    {
        get { return _ShopItemFreeCount; }
        set
        {
            if (_ShopItemFreeCount != value)
            {
                _ShopItemFreeCount = value;
                changeProperty(FREE_COUNT_CHANGE);
            }
        }
    }
}
