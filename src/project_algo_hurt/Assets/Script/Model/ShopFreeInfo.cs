/*
 * One free-reward slot. lastRewardTime holds the DateTime ticks of the last claim, and changing it
 * raises TIME_CHANGE so FreeItemMediator re-checks the lock.
 */
using Newtonsoft.Json;

public class ShopFreeInfo : IData
{
    public static string TIME_CHANGE = "time-change";
    public int id;

    private long _lastRewardTime;

    public long lastRewardTime
    {
        get { return _lastRewardTime; }
        set
        {
            if (_lastRewardTime != value)
            {
                _lastRewardTime = value;
                changeProperty(TIME_CHANGE);
            }
        }
    }
}
