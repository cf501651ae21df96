/// <summary>
/// Behavior-tree condition that holds while the entity's current attributes report it dead.
/// </summary>
public class CON_Death : BTPrecondition
{
	public override bool IsTrue(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		return aiworkingdata.player.GetComponent<CurrentAttributeComponent>().IsDead;
	}
}
