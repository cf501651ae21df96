using UnityEngine;

/// <summary>
/// Action leaf for a dead AI. On entry it clears the path, stops movement and starts two timers.
/// Each tick counts both timers down: the body sinks once disappearTimer passes zero, and the
/// entity is removed from the battle once dieTime does.
/// </summary>
public class NOD_Death : BTActionLeaf
{
	public NOD_Death(string name) : base(name)
	{
	}

	protected override void onEnter(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		MoveComponent moveComponent = aiworkingdata.player.GetComponent<MoveComponent>();
		moveComponent.path.ClearCorners();
		moveComponent.nextPathIndex = 0;
		moveComponent.commit();
		RoleStatusComponent roleStatus = aiworkingdata.player.GetComponent<RoleStatusComponent>();
		roleStatus.isMove = 0;
		roleStatus.commit();
		// With these values the body starts sinking after 2 seconds and is removed after 8,
		// sinking about 3 units in between.
		aiworkingdata.dieTime = 8f;
		aiworkingdata.disappearTimer = 2f;
	}

	protected override int onExecute(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		aiworkingdata.dieTime -= Time.deltaTime;
		aiworkingdata.disappearTimer -= Time.deltaTime;
		if (aiworkingdata.dieTime < 0f)
		{
			aiworkingdata.battleData.entityComponent.RemovePlayer(aiworkingdata.player);
			aiworkingdata.battleData.entityComponent.commit();
		}
		if (aiworkingdata.disappearTimer < 0f)
		{
			MoveComponent moveComponent = aiworkingdata.player.GetComponent<MoveComponent>();
			// Scaling by deltaTime keeps the sink speed at 0.5 units per second whatever the frame
			// rate.
			Vector3 pos = moveComponent.pos + Vector3.down * 0.5f * Time.deltaTime;
			moveComponent.pos = pos;
			moveComponent.commit();
		}
		return 0;
	}

	protected override void onExit(BTWorkData wData, int runningStatus)
	{
	}
}
