/*
 * Makes the role wander in legs, each heading in a random direction on the ground plane for 1 to 3
 * seconds. A leg ends when isMove is set to 0, and the next OnExecute sees that and starts another
 * leg. Components are cached in the constructor, so the role entity must already exist when the
 * state is built.
 */
using System;
using UnityEngine;
public class PatrolState : State
{
	private MoveComponent moveComponent;

	private RoleStatusComponent roleStatusComponent;

	private float time;

	public PatrolState(FSMComponent fSMComponent) : base(fSMComponent)
	{
		this.moveComponent = this.fsm.GetRoleEntity().GetComponent<MoveComponent>();
		this.roleStatusComponent = this.fsm.GetRoleEntity().GetComponent<RoleStatusComponent>();
	}

	public override void OnInit()
	{
		this.transitions.Add(new ToDeathTransition(this.fsm));
		this.transitions.Add(new PatrolToChaseTransition(this.fsm));
		this.transitions.Add(new PatrolToEscapeTransition(this.fsm));
		foreach (BaseTransition transitionBase in this.transitions)
		{
			transitionBase.OnInit();
		}
	}

	public override void OnEnter()
	{
		this.moveComponent.rotateDirection = Vector3.zero;
		this.fsm.GetRoleEntity().GetComponent<RoleStatusComponent>().isMove = 1;
		this.roleStatusComponent.commit();
	}

	public override void OnExecute()
	{
		if (this.roleStatusComponent.isMove == 0)
		{
			// The angle is in radians between 0 and 2π; cos and sin give a unit XZ vector, so π/2
			// yields (0,0,1).
			float f = Utils.CountRoundRandom(0f, 6.2831855f);
			float d = 1f * Mathf.Cos(f);
			float d2 = 1f * Mathf.Sin(f);
			Vector3 direction = Vector3.zero;
			direction.x = d;
			direction.y = 0f;
			direction.z = d2;
			direction.Normalize();
			this.moveComponent.rotateDirection = direction;
			this.moveComponent.commit();
			this.roleStatusComponent.isMove = 1;
			this.roleStatusComponent.commit();
			this.time = Utils.CountRoundRandom(1f, 3f);
		}
		// On a fresh state time is 0, so the first frame ends the leg and the following frame
		// draws a real heading.
		this.time -= Time.deltaTime;
		if (this.time <= 0f)
		{
			this.roleStatusComponent.isMove = 0;
			this.roleStatusComponent.commit();
		}
	}

	public override void OnExit()
	{
		this.roleStatusComponent.isMove = 0;
		this.roleStatusComponent.commit();
	}
}
