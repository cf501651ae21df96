/// <summary>
/// Hands out camp ids and compares them. GetNewCamp returns 1, 2, 3 and so on, one higher per call,
/// while the boss, box and safe-area camps are fixed at 1000, 10000 and 10001. The static checks
/// compare the two entities' CampElementComponent values, so each pair is either hostile or
/// teammates.
/// </summary>
public class CampComponent : IData, IComp
{
    private int startCamp = 1;

    /// <summary> 获取阵营info </summary>
    public int GetNewCamp()
    {
        int camp = startCamp;
        startCamp++;
        return camp;
    }

    public int GetBossCamp()
    {
        return 1000;
    }

    public int GetBoxCamp()
    {
        return 10000;
    }

    internal int GetSafeAreaCamp()
    {
        return 10001;
    }

    internal static bool IsHostile(BaseEntity source, BaseEntity target)
    {
        return source.GetComponent<CampElementComponent>().Camp != target.GetComponent<CampElementComponent>().Camp;
    }

    internal static bool IsTeammate(BaseEntity source, BaseEntity target)
    {
        return source.GetComponent<CampElementComponent>().Camp == target.GetComponent<CampElementComponent>().Camp;
    }
}
