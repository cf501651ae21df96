/// <summary>
/// True when current HP is at or below EscapeHp percent of max HP; e.g. EscapeHp 30 with max 200
/// triggers at 60 or less.
/// </summary>
public class CON_HpEscape : BTPrecondition
{
	public override bool IsTrue(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		AttributeComponent attributeComponent = aiworkingdata.player.GetComponent<AttributeComponent>();
		return aiworkingdata.player.GetComponent<CurrentAttributeComponent>().hp <= aiworkingdata.player.aIConfig.EscapeHp / 100f * attributeComponent.maxHpValue;
	}
}
