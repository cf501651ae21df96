/// <summary>
/// Holds one battle reward as an id, a type and a count.
/// </summary>
public class BattleRewardData
{
	public int id;

	public int type;

	public int num;
}
