/// <summary>
/// Stores an entity's camp id and raises CAMP_CHANGE only when a different value is assigned.
/// </summary>
public class CampElementComponent : IData, IComp
{
    private int camp;
    public const string CAMP_CHANGE = "camp-change";

    public int Camp
    {
        get
        {
            return camp;
        }
        set
        {
            if (camp != value)
            {
                camp = value;
                changeProperty(CAMP_CHANGE);
            }
        }
    }
}
