/// <summary>
/// Action leaf that does nothing and returns 0 on every tick.
/// </summary>
public class NOD_GameOver : BTActionLeaf
{
	public NOD_GameOver(string name) : base(name)
	{
	}

	protected override void onEnter(BTWorkData wData)
	{
	}

	protected override int onExecute(BTWorkData wData)
	{
		wData.As<AIEntityWorkingData>();
		return 0;
	}

	protected override void onExit(BTWorkData wData, int runningStatus)
	{
	}
}
