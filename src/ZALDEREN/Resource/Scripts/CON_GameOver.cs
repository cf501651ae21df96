/// <summary>
/// True once the battle state is GameOver or any later GameState value.
/// </summary>
public class CON_GameOver : BTPrecondition
{
	public override bool IsTrue(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		return aiworkingdata.battleData.state >= GameState.GameOver;
	}
}
