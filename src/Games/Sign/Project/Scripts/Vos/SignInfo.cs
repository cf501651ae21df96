/// <summary>
/// Stored sign-in state. Setting day to a different value raises DAY_CHANGE, while an equal value
/// raises nothing.
/// </summary>
public class SignInfo : IData {

    public static string DAY_CHANGE = "day-change";

    public int group;
    private int _day;
    public int day{
        get{
            return _day;
        }
        set{
            if(value != _day){
                _day = value;
                changeProperty(DAY_CHANGE);
            }
        }
    }

    public long lastSignTime = 0;
}
