/*
 * Drives chase behaviour for an AI role. OnInit caches the role's components and registers
 * transitions to Death, Escape and Patrol. OnEnter locks onto the nearest battle entity, turns
 * toward it and starts moving. If that entity runs its own FSM with no target, OnEnter also makes
 * this role its target. OnExecute only advances the chase timer that LoseTargetCondition checks,
 * and OnExit stops movement and undoes the mutual targeting. The private skill helpers queue a
 * PreCastOrder built from a SkillInfo.
 */
using UnityEngine;
public class ChaseState : State
{
	private MoveComponent sourceMove;

	private MoveComponent targetMove;

	private AttributeComponent sourceAttribute;

	private AttributeComponent targetAttribute;

	private CurrentAttributeComponent currentAttributeComponent;

	public ChaseState(FSMComponent fSMComponent) : base(fSMComponent)
	{
	}

	/// <summary>
	/// Only the runtime type of entity is checked; source and baseRange are ignored.
	/// </summary>
	protected bool IsBattleEntity(BaseEntity source, BaseEntity entity, float baseRange)
	{
		return entity is BattleEntity;
	}

	public override void OnInit()
	{
		this.sourceMove = this.fsm.GetRoleEntity().GetComponent<MoveComponent>();
		this.sourceAttribute = this.fsm.GetRoleEntity().GetComponent<AttributeComponent>();
		this.currentAttributeComponent = this.fsm.GetRoleEntity().GetComponent<CurrentAttributeComponent>();
		this.transitions.Add(new ToDeathTransition(this.fsm));
		this.transitions.Add(new ChaseToEscapeTransition(this.fsm));
		this.transitions.Add(new ChaseToPatrolTransition(this.fsm));
		foreach (BaseTransition transitionBase in this.transitions)
		{
			transitionBase.OnInit();
		}
	}

	public override void OnEnter()
	{
		this.fsm.chaseTime = 0f;
		// Passes int.MaxValue as the second argument. The result may still be null, and
		// LoseTargetCondition treats a null target as lost.
		this.fsm.target = this.fsm.GetBattleData().entityComponent.GetClosestBattleEntity(this.fsm.GetRoleEntity(), int.MaxValue);
		if (this.fsm.target != null)
		{
			this.targetAttribute = this.fsm.target.GetComponent<AttributeComponent>();
			this.targetMove = this.fsm.target.GetComponent<MoveComponent>();
			// If both positions coincide, the difference is zero and its normalized value is the
			// zero vector.
			Vector3 rotateDirection = this.targetMove.pos - this.sourceMove.pos;
			this.sourceMove.rotateDirection = rotateDirection.normalized;
			this.sourceMove.commit();
			this.fsm.GetRoleEntity().GetComponent<RoleStatusComponent>().isMove = 1;
			this.fsm.GetRoleEntity().GetComponent<RoleStatusComponent>().commit();
			FSMComponent targetFsm = this.fsm.target.GetComponent<FSMComponent>();
			// Only a target that has no target of its own is claimed, so an entity already
			// fighting someone else keeps its target.
			if (targetFsm != null && targetFsm.target == null)
			{
				targetFsm.target = this.fsm.GetRoleEntity();
			}
		}
	}

	public override void OnExecute()
	{
		this.fsm.chaseTime += Time.deltaTime;
	}

	public override void OnExit()
	{
		this.fsm.GetRoleEntity().GetComponent<RoleStatusComponent>().isMove = 0;
		this.fsm.GetRoleEntity().GetComponent<RoleStatusComponent>().commit();
		if (this.fsm.target != null)
		{
			FSMComponent targetFsm = this.fsm.target.GetComponent<FSMComponent>();
			// Clears the back-reference only while it still points at this role, so a target the
			// other entity picked itself is left alone.
			if (targetFsm != null && targetFsm.target == this.fsm.GetRoleEntity())
			{
				targetFsm.target = null;
			}
			this.fsm.target = null;
		}
		this.fsm.chaseTime = 0f;
	}

	/// <summary>
	/// Moment skills always queue a pre-cast order. Other skills queue only when no order is
	/// running, or they replace a running normal-type order by marking it complete and clearing the
	/// queue. While an order of any other type runs, nothing is queued.
	/// </summary>
	private void UseSkill(SkillInfo skill)
	{
		BattleEntity roleEntity = this.fsm.GetRoleEntity();
		if (skill.skillConfig.SkillType == SkillType.moment)
		{
			this.AddOrder(roleEntity, skill);
		}
		else
		{
			SkillOrder currentOrder = roleEntity.GetCurrentOrder();
			if (currentOrder != null)
			{
				if (currentOrder.skill.skillConfig.SkillType == SkillType.normal)
				{
					currentOrder.isComplete = true;
					roleEntity.CleanOrders();
					this.AddOrder(roleEntity, skill);
				}
			}
			else
			{
				this.AddOrder(roleEntity, skill);
			}
		}
	}

	private void NomalAddToCacheOrder(BattleEntity playerInfo, SkillInfo skill)
	{
		playerInfo.AddToCacheOrder(skill);
	}

	private void AddOrder(BattleEntity playerInfo, SkillInfo skill)
	{
		PreCastOrder preCastOrder = this.CreatePreCastAction(playerInfo, skill);
		playerInfo.AddOrder(preCastOrder);
	}

	private void AddToCacheOrder(BattleEntity playerInfo, SkillInfo skill)
	{
		playerInfo.AddToCacheOrder(skill);
	}

	/// <summary>
	/// Takes the order from the entity through GetOrder, then resets it with clear before setting
	/// the skill and using its PreCastTime as duration.
	/// </summary>
	private PreCastOrder CreatePreCastAction(BattleEntity playerInfo, SkillInfo skill)
	{
		PreCastOrder order = playerInfo.GetOrder<PreCastOrder>();
		ChaseState.InitPreCastActionData(skill, order);
		return order;
	}

	private static void InitPreCastActionData(SkillInfo skill, PreCastOrder preCastAction)
	{
		preCastAction.clear();
		preCastAction.skill = skill;
		preCastAction.duration = skill.skillConfig.PreCastTime;
	}
}
