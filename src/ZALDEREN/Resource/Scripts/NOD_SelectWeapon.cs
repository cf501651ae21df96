using UnityEngine;

/// <summary>
/// Action leaf that runs GetSelectWeaponsCmd for the AI entity, which adds one random offered
/// weapon for an entity with an aIConfig. It then spends one SkillCount, commits it and returns 0.
/// </summary>
public class NOD_SelectWeapon : BTActionLeaf
{
	public NOD_SelectWeapon(string name) : base(name)
	{
	}

	protected override void onEnter(BTWorkData wData)
	{
	}

	protected override int onExecute(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		aiworkingdata.dieTime -= Time.deltaTime;
		aiworkingdata.disappearTimer -= Time.deltaTime;
		new GetSelectWeaponsCmd(aiworkingdata.app).Send(new object[]
		{
			aiworkingdata.player,
			aiworkingdata.battleData
		});
		aiworkingdata.player.GetComponent<CurrentAttributeComponent>().SkillCount--;
		aiworkingdata.player.GetComponent<CurrentAttributeComponent>().commit();
		return 0;
	}

	protected override void onExit(BTWorkData wData, int runningStatus)
	{
	}
}
