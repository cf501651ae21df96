/*
 * Holds sign-in state: a group, the last sign time, a day counter and its SignConfig list; setting
 * day to a different value fires DAY_CHANGE.
 */
using System.Collections.Generic;

public class ProgressInfo : IData
{
    public static string DAY_CHANGE = "day-change";

    public int group;
    public long lastSignTime;
    int _day;
    public int day
    {
        get { return _day; }
        set
        {
            if (value != _day)
            {
                _day = value;
                changeProperty(DAY_CHANGE);
            }
        }
    }
    public List<SignConfig> configs;
    public ProgressInfo()
    {
    }
}
