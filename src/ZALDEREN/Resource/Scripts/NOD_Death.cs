using UnityEngine;

public class NOD_Death : BTActionLeaf
{
	public NOD_Death(string name) : base(name)
	{
	}

	protected override void onEnter(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		MoveComponent component = aiworkingdata.player.GetComponent<MoveComponent>();
		component.path.ClearCorners();
		component.nextPathIndex = 0;
		component.commit();
		RoleStatusComponent component2 = aiworkingdata.player.GetComponent<RoleStatusComponent>();
		component2.isMove = 0;
		component2.commit();
		aiworkingdata.dieTime = (float)8;
		aiworkingdata.disappearTimer = (float)2;
	}

	protected override int onExecute(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		aiworkingdata.dieTime -= Time.deltaTime;
		aiworkingdata.disappearTimer -= Time.deltaTime;
		if (aiworkingdata.dieTime < (float)0)
		{
			aiworkingdata.battleData.entityComponent.RemovePlayer(aiworkingdata.player);
			aiworkingdata.battleData.entityComponent.commit();
		}
		if (aiworkingdata.disappearTimer < (float)0)
		{
			MoveComponent component = aiworkingdata.player.GetComponent<MoveComponent>();
			Vector3 pos = component.pos + Vector3.down * 0.5f * Time.deltaTime;
			component.pos = pos;
			component.commit();
		}
		return 0;
	}

	protected override void onExit(BTWorkData wData, int runningStatus)
	{
	}
}
