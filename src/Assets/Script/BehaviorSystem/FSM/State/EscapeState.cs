/*
 * Handles escape. On entry it takes the nearest battle entity as target, turns the role's current
 * forward by one of the EscapeAngle offsets around the vertical axis and starts moving. Whenever
 * movement has stopped, it re-runs the entry step to get a fresh heading and target. On exit it
 * stops moving and drops the target without touching the other entity's FSM.
 */
using System.Collections.Generic;
using UnityEngine;
public class EscapeState : State
{
	private List<int> EscapeAngle;

	private MoveComponent moveComponent;

	private RoleStatusComponent roleStatusComponent;

	public EscapeState(FSMComponent fSMComponent) : base(fSMComponent)
	{
		// Offsets are in degrees and stay within ±90 of the current facing.
		this.EscapeAngle = new List<int>
		{
			0,
			30,
			-30,
			60,
			-60,
			90,
			-90
		};
	}

	protected bool IsBattleEntity(BaseEntity source, BaseEntity entity, float baseRange)
	{
		return entity is BattleEntity;
	}

	public override void OnInit()
	{
		this.moveComponent = this.fsm.GetRoleEntity().GetComponent<MoveComponent>();
		this.roleStatusComponent = this.fsm.GetRoleEntity().GetComponent<RoleStatusComponent>();
		this.transitions.Add(new ToDeathTransition(this.fsm));
		this.transitions.Add(new EscapeToChaseTransition(this.fsm));
		this.transitions.Add(new EscapeToPatrolTransition(this.fsm));
		foreach (BaseTransition transitionBase in this.transitions)
		{
			transitionBase.OnInit();
		}
	}

	public override void OnEnter()
	{
		this.fsm.target = this.fsm.GetBattleData().entityComponent.GetClosestBattleEntity(this.fsm.GetRoleEntity(), int.MaxValue);
		Utils.randomList<int>(this.EscapeAngle);
		// AngleAxis rotates about world up, so an offset of 60 turns forward (0,0,1) into about
		// (0.87,0,0.5).
		Vector3 rotateDirection = Quaternion.AngleAxis((float)Utils.GetRandomInList<int>(this.EscapeAngle), Vector3.up) * this.moveComponent.forward;
		this.moveComponent.rotateDirection = rotateDirection;
		this.moveComponent.commit();
		this.roleStatusComponent = this.fsm.GetRoleEntity().GetComponent<RoleStatusComponent>();
		this.roleStatusComponent.isMove = 1;
		this.roleStatusComponent.commit();
	}

	public override void OnExecute()
	{
		if (this.roleStatusComponent.isMove == 0)
		{
			this.OnEnter();
		}
	}

	public override void OnExit()
	{
		this.roleStatusComponent.isMove = 0;
		this.roleStatusComponent.commit();
		this.fsm.target = null;
	}
}
