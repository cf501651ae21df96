/*
 * Runs the cast phase of a skill. The first frameUpdate calls execute, which raises the move speed
 * rate, resolves the target, turns toward it and sets the cast motion. If bit 1 of CastInterrupt
 * is set, execute also adds one spasticity. Each later frame advances the timer, fires at most one
 * pending hit from HitTimes, and completes once CastTime is reached. Complete spends ammo for keep
 * skills, clears the motion, re-enables cooldown updates, and undoes the rate and spasticity
 * changes.
 */
using UnityEngine;
public class CastOrder : SkillOrder
{
	protected float timer;

	protected int hitTimes;

	public override void clear()
	{
		base.clear();
		this.hitTimes = 0;
		this.timer = 0f;
	}

	public CastOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
	{
	}

	public override void frameUpdate(float delta)
	{
		if (!this.isStart)
		{
			this.isStart = true;
			this.execute();
		}
		this.timer += delta;
		this.CheckHit();
		this.CheckComplete();
	}

	public override void execute()
	{
		this.moveComponent.skillRate += this.skill.skillConfig.SpeedRate;
		SkillUtils.SetSkillTarget(this.skill, this.source.GetComponent<MoveComponent>(), this.battleData, this.source);
		// Point-like indicators face the resolved targetPoint and Enemy faces the target entity's
		// position; all other indicators keep the current facing.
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
		if (this.skill.skillConfig.CastMotion != MotionState.None)
		{
			this.statusComponent.attackMotion = this.skill.skillConfig.CastMotion;
		}
		if ((this.skill.skillConfig.CastInterrupt & 1) > 0)
		{
			this.statusComponent.spasticity++;
		}
	}

	/// <summary>
	/// The isComplete guard stops the ammo use and the spasticity decrement from running twice.
	/// </summary>
	public override void complete()
	{
		if (this.isComplete)
		{
			return;
		}
		this.isComplete = true;
		if (this.skill.IsKeepSkill())
		{
			this.weaponComponent.UseWeapon(this.weaponInfo, this.skill.skillConfig.Ammo);
			this.weaponComponent.commit();
		}
		if (this.skill.skillConfig.SpasticityMotion == MotionState.None)
		{
			this.statusComponent.attackMotion = MotionState.None;
		}
		this.resetHero();
		if ((this.skill.skillConfig.CastInterrupt & 1) > 0)
		{
			this.statusComponent.spasticity--;
		}
	}

	public override void Interrupt()
	{
		this.resetHero();
		base.Interrupt();
	}

	private void CheckHit()
	{
		// One hit fires per frame. With HitTimes [0.1, 0.3] and a 0.5 s frame, index 0 fires in
		// the first frame and index 1 in the next. If CastTime is 0.4, the order completes in that
		// first frame.
		if (this.hitTimes < this.skill.skillConfig.HitTimes.Count && this.CheckHitTime())
		{
			this.hit(this.hitTimes);
			this.hitTimes++;
		}
	}

	private void UseSpasticity()
	{
		SpasticityOrder order = this.source.GetOrder<SpasticityOrder>();
		order.clear();
		order.weaponInfo = this.weaponInfo;
		order.skill = this.skill;
		order.duration = this.skill.skillConfig.SpasticityTime;
		this.source.AddOrder(order);
	}

	protected virtual bool CheckHitTime()
	{
		return this.timer > this.skill.skillConfig.HitTimes[this.hitTimes];
	}

	private void CheckComplete()
	{
		if (!this.isComplete && this.CheckComleteTime())
		{
			this.complete();
		}
	}

	protected virtual bool CheckComleteTime()
	{
		return this.timer >= this.skill.skillConfig.CastTime;
	}

	private void setDirection(Vector3 direction)
	{
		// The Y component is dropped so facing stays horizontal, and forward is written and
		// committed only when the direction actually changes.
		direction.y = 0f;
		this.moveComponent.rotateDirection = direction.normalized;
		if (this.moveComponent.rotateDirection == this.moveComponent.forward)
		{
			return;
		}
		this.moveComponent.forward = this.moveComponent.rotateDirection;
		this.moveComponent.commit();
	}

	protected void hit(int hitIndex)
	{
		FindEntity.FindEntitys(this.battleData, this.source, this.skill, hitIndex);
		// If no targets were found, the skill still executes once with a null target.
		if (this.skill.skillTarget.Count > 0)
		{
			for (int i = 0; i < this.skill.skillTarget.Count; i++)
			{
				BaseEntity tagetEntity = this.skill.skillTarget[i];
				SkillExecutor.ExecuteSkill(this.source, tagetEntity, this.skill, hitIndex);
			}
		}
		else
		{
			SkillExecutor.ExecuteSkill(this.source, null, this.skill, hitIndex);
		}
	}

	private void resetHero()
	{
		this.weaponInfo.isUpdateCd = true;
		this.weaponInfo.commit();
		this.moveComponent.skillRate = 1f;
	}
}
