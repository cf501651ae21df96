/// <summary>
/// True while the AI entity still has a positive SkillCount left to spend.
/// </summary>
public class CON_HasSkillCount : BTPrecondition
{
	public override bool IsTrue(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		return aiworkingdata.player.GetComponent<CurrentAttributeComponent>().SkillCount > 0;
	}
}
