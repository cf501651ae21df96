using UnityEngine;

/// <summary>
/// Action leaf that counts waitTime down by frame time and returns 1 once it drops below zero,
/// otherwise 0.
/// </summary>
public class NOD_Wait : BTActionLeaf
{
	public NOD_Wait(string name) : base(name)
	{
	}

	protected override void onEnter(BTWorkData wData)
	{
	}

	protected override int onExecute(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		// A waitTime that is already negative ends the wait on the first tick.
		aiworkingdata.waitTime -= Time.deltaTime;
		if (aiworkingdata.waitTime < 0f)
		{
			return 1;
		}
		return 0;
	}

	protected override void onExit(BTWorkData wData, int runningStatus)
	{
	}
}
