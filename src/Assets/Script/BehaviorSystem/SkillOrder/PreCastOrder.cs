/*
 * Runs the wind-up phase of a skill. On the first frame that is not interrupted, execute marks the
 * role as casting and fills the weapon cooldown to MaxCd with cooldown updates paused. It then
 * resolves and faces the target, applies speed rate, spasticity and pre-cast motion, and runs the
 * pre-cast effect on the first target or on the caster. After that the duration counts down, and
 * complete restores the speed rate.
 */
using UnityEngine;
public class PreCastOrder : SkillOrder
{
	public PreCastOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
	{
	}

	public override void frameUpdate(float delta)
	{
		if (this.isInterrupt)
		{
			return;
		}
		if (!this.isStart)
		{
			this.isStart = true;
			this.execute();
		}
		this.duration -= delta;
		// Charge skills never complete here. A 0.5 duration with 0.2 s frames goes 0.3, 0.1, then
		// -0.1, so it completes on the third frame.
		if (!this.isComplete && this.duration <= 0f && this.skill.skillConfig.SkillType != SkillType.charge)
		{
			this.complete();
		}
	}

	public override void execute()
	{
		this.statusComponent.isCasting = true;
		this.weaponInfo.isUpdateCd = false;
		this.weaponInfo.CD = this.weaponInfo.MaxCd;
		this.weaponInfo.commit();
		SkillUtils.SetSkillTarget(this.skill, this.source.GetComponent<MoveComponent>(), this.battleData, this.source);
		if (this.skill.skillConfig.Indicate == IndicateType.Auto_Near_Point || 
			this.skill.skillConfig.Indicate == IndicateType.Point || 
			this.skill.skillConfig.Indicate == IndicateType.Direction || 
			this.skill.skillConfig.Indicate == IndicateType.RandomEnemy)
		{
			this.setDirection(this.skill.targetPoint - this.moveComponent.pos);
		}
		else if (this.skill.skillConfig.Indicate == IndicateType.Enemy)
		{
			this.setDirection(this.skill.tragetEntity.GetComponent<MoveComponent>().pos - this.moveComponent.pos);
		}
		this.moveComponent.skillRate += this.skill.skillConfig.SpeedRate;
		if ((this.skill.skillConfig.PreCastInterrupt & 1) > 0)
		{
			this.statusComponent.spasticity++;
		}
		if (this.skill.skillConfig.PrecastMotion != MotionState.None)
		{
			this.statusComponent.attackMotion = this.skill.skillConfig.PrecastMotion;
		}
		if (this.skill.skillTarget.Count > 0)
		{
			SkillExecutor.ExecuteSkillPreCast(this.source, this.skill.skillTarget[0], this.skill);
		}
		else
		{
			SkillExecutor.ExecuteSkillPreCast(this.source, this.source, this.skill);
		}
	}

	public override void complete()
	{
		this.isComplete = true;
		this.moveComponent.skillRate = 1f;
		// The motion is kept when a CastMotion follows, and spasticity stays raised for keep
		// skills.
		if (this.skill.skillConfig.CastMotion == MotionState.None)
		{
			this.statusComponent.attackMotion = MotionState.None;
		}
		if ((this.skill.skillConfig.PreCastInterrupt & 1) > 0 && !this.skill.IsKeepSkill())
		{
			this.statusComponent.spasticity--;
		}
	}

	public override void Interrupt()
	{
		// CD is zeroed before the base Interrupt re-enables cooldown updates.
		this.weaponInfo.CD = 0f;
		this.weaponInfo.commit();
		base.Interrupt();
	}

	private void setDirection(Vector3 direction)
	{
		direction.y = 0f;
		this.moveComponent.rotateDirection = direction.normalized;
		if (this.moveComponent.rotateDirection == this.moveComponent.forward)
		{
			return;
		}
		this.moveComponent.forward = this.moveComponent.rotateDirection;
		this.moveComponent.commit();
	}
}
