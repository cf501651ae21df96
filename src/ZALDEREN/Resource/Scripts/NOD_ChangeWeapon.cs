using UnityEngine;

/// <summary>
/// Action leaf that counts down the death timers, clears the AI's attack, target and charge state,
/// then has WeaponComponent change weapon. It returns 0 on every tick.
/// </summary>
public class NOD_ChangeWeapon : BTActionLeaf
{
	public NOD_ChangeWeapon(string name) : base(name)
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
		aiworkingdata.chaseTime = 0f;
		aiworkingdata.attackingTime = 0f;
		aiworkingdata.isAttacking = false;
		aiworkingdata.CurrentAttackWeapon = null;
		aiworkingdata.target = null;
		aiworkingdata.ChargeTimeCount = 0f;
		aiworkingdata.ChargeTime = 0f;
		aiworkingdata.player.GetComponent<WeaponComponent>().ChangeWeapon();
		return 0;
	}

	protected override void onExit(BTWorkData wData, int runningStatus)
	{
	}
}
