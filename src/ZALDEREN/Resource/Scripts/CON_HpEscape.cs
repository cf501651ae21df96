public class CON_HpEscape : BTPrecondition
{
	public override bool IsTrue(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		AttributeComponent component = aiworkingdata.player.GetComponent<AttributeComponent>();
		return aiworkingdata.player.GetComponent<CurrentAttributeComponent>().hp <= (float)aiworkingdata.player.aIConfig.EscapeHp / 100f * component.maxHpValue;
	}
}
