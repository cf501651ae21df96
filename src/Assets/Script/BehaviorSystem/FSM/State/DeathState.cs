/*
 * Handles death. Entry marks the role dead and restarts two countdowns. After 3 seconds the body
 * sinks at 0.5 units per second, and after 6 seconds the role is removed from the battle's entity
 * component.
 */
using UnityEngine;
public class DeathState : State
{
	private MoveComponent moveComponent;

	private MotionComponent motionComponent;

	private float dieTime = 6f;

	private float disappearTimer = 3f;

	public DeathState(FSMComponent fSMComponent) : base(fSMComponent)
	{
	}

	public override void OnInit()
	{
		this.moveComponent = this.fsm.GetRoleEntity().GetComponent<MoveComponent>();
		this.motionComponent = this.fsm.GetRoleEntity().GetComponent<MotionComponent>();
	}

	public override void OnEnter()
	{
		this.fsm.GetRoleEntity().GetComponent<RoleStatusComponent>().isDead = true;
		this.dieTime = 6f;
		this.disappearTimer = 3f;
	}

	public override void OnExecute()
	{
		this.dieTime -= Time.deltaTime;
		this.disappearTimer -= Time.deltaTime;
		if (this.dieTime < 0f)
		{
			this.fsm.GetBattleData().entityComponent.RemovePlayer(this.fsm.GetRoleEntity());
			this.fsm.GetBattleData().entityComponent.commit();
		}
		if (this.disappearTimer < 0f)
		{
			// The drop is 0.5 * deltaTime per frame, so over the 3 seconds before removal the body
			// sinks about 1.5 units.
			Vector3 pos = this.moveComponent.pos + Vector3.down * 0.5f * Time.deltaTime;
			this.moveComponent.pos = pos;
			this.moveComponent.commit();
		}
	}

	public override void OnExit()
	{
	}
}
