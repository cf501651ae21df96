/// <summary>
/// Holds a single ranking value, CurUserRanking, for a reward result.
/// </summary>
public class BattleRewardResultData
{
	public int CurUserRanking;
}
