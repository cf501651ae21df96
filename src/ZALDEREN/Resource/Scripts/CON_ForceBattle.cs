/// <summary>
/// True once the AI's MustFightCount reaches or exceeds the map's enemyCount.
/// </summary>
public class CON_ForceBattle : BTPrecondition
{
	public override bool IsTrue(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		return aiworkingdata.player.aIConfig.MustFightCount >= aiworkingdata.battleData.mapInfo.enemyCount;
	}
}
