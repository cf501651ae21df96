/*
 * Base class for skill effects. Subclasses override the four empty virtual hooks and reuse the
 * helpers. ValidTarget filters targets by the bit flags in effect.Target, and GetFinalValue scales
 * a configured number by skill level. GetBuffByEffect creates or refreshes buffs through the
 * target's BuffComponent, spawning an effect entity whose move action comes from CreateMoveAction.
 * IsAddBuff and IsHaveStunEffect decide whether a debuff may land.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseEffect
{
    public virtual void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {

    }
    public virtual void RemoveSkill(BaseEntity source, SkillInfo skill, EffectConfig effect)
    {

    }

    public virtual void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {

    }

    public virtual void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {

    }

    /// <summary>
    /// 目标是否有效
    /// </summary>
    public bool ValidTarget(BaseEntity source, BaseEntity target, EffectConfig effect)
    {
        // The ALL flag accepts anything, including a null target. The other flags need a non-null
        // target, and any single flag that matches is enough.
        if ((effect.Target & (int)EffectTargetType.ALL) > 0)
        {
            return true;
        }
        if (target == null)
        {
            return false;
        }
        //目标是自己
        if ((effect.Target & (int)EffectTargetType.Self) > 0 && source == target)
        {
            return true;
        }
        //目标是子弹
        if ((effect.Target & (int)EffectTargetType.Bullet) > 0 && (target is BulletEntity))
        {
            return true;
        }
        //目标是宝箱
        if ((effect.Target & (int)EffectTargetType.Box) > 0 && (target is BoxEntity))
        {
            return true;
        }
        //目标是敌方
        if ((effect.Target & (int)EffectTargetType.Enemy) > 0 && target is BattleEntity && CampComponent.IsHostile(source, target))
        {
            return true;
        }
        return false;
    }

    public float GetFinalValue(float baseValue, EffectConfig effect, int level)
    {
        // Level 1 uses BaseValue alone, and each level above it adds LvUpValue. BaseValue 10 with
        // LvUpValue 2 at level 3 gives 14; BASE_VALUE with baseValue 100 then gives 114, and
        // BASE_PERCENT gives 1400.
        var sum = effect.BaseValue + effect.LvUpValue * (level - 1);

        switch (effect.ValueType)
        {
            case EffectValueType.BASE_VALUE:
                sum += baseValue;
                break;
            case EffectValueType.BASE_PERCENT:
                sum *= baseValue;
                break;
            // Both effect-based types return the level-scaled sum unchanged.
            case EffectValueType.EFFECT_VALUE:
                break;
            case EffectValueType.EFFECT_PERCENT:
                break;
        }
        return sum;
    }

    protected Vector3 GetTargetPos(SkillInfo skill, FxConfig fxConfig, MoveComponent moveComponent,  HeroModelComponent modelComponent)
    {
        // Foot gives the entity's world position; Head, body and the two gun positions return the
        // model's stored offsets as they are. Any other type falls back to the skill's target
        // point.
        switch (fxConfig.Pos)
        {
            case ProjectilePosType.Foot:
                return moveComponent.pos;
            case ProjectilePosType.Head:
                return modelComponent.HeadPos;
            case ProjectilePosType.body:
                return modelComponent.BodyPos;
            case ProjectilePosType.LeftGunPos:
                return modelComponent.leftGunPos;
            case ProjectilePosType.RightGunPos:
                return modelComponent.rightGunPos;
            default:
                return skill.targetPoint;
        }
    }

    protected InterruptDurationAction CreateMoveAction(BaseEntity source, SkillInfo skill,FxConfig fxConfig, MoveComponent moveComponent, FxEntity fxEntity)
    {
        // Each case takes the fx entity's action of that type, clears it and marks it incomplete
        // before setting the duration. Follow also receives the config and the entity to follow.
        // Unlisted move types return null, and the caller then adds no action.
        switch (fxConfig.MoveType)
        {
            case MoveType.LINE:
                var action = fxEntity.GetAction<DirectionMoveAction>();
                action.isComplete = false;
                action.clear();
                action.duration = fxConfig.Duration;
                return action;
            case MoveType.Follow:
                var action1 = fxEntity.GetAction<FollowMoveAction>();
                action1.isComplete = false;
                action1.clear();
                action1.duration = fxConfig.Duration;
                action1.fxConfig = fxConfig;
                action1.source = source;
                return action1;
            case MoveType.Point:
                var action2 = fxEntity.GetAction<KeepPosAction>();
                action2.isComplete = false;
                action2.clear();
                action2.duration = fxConfig.Duration;
                return action2;
        }
        return null;
    }

    /// <summary>
    /// Uses the same type mapping as CreateMoveAction but does no reset, so a running action keeps
    /// its state when only its duration changes.
    /// </summary>
    InterruptDurationAction GetMoveActionByEntityOfType(FxEntity fxEntity,MoveType moveType)
    {
        switch (moveType)
        {
            case MoveType.LINE:
                return fxEntity.GetAction<DirectionMoveAction>();
            case MoveType.Follow:
                return  fxEntity.GetAction<FollowMoveAction>();
            case MoveType.Point:
                return fxEntity.GetAction<KeepPosAction>();
        }
        return null;
    }

    protected virtual List<BuffInfo> GetBuffByEffect(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        List<BuffInfo> addList = new List<BuffInfo>();

        BuffComponent component = target.GetComponent<BuffComponent>();
        // A target with no BuffComponent, or one marked dead, gets null rather than an empty list;
        // && binds tighter than || here.
        if (component == null || target.GetComponent<RoleStatusComponent>() != null && target.GetComponent<RoleStatusComponent>().isDead)
        {
            return null;
        }
        for (int i = 0; i < effect.Buff.Count; i++)
        {
            BuffConfig buffConfig = skill.GetBuffConfigById(effect.Buff[i]);
            if (IsAddBuff(skill, buffConfig, target.GetComponent<RoleStatusComponent>()))
            {
                // An existing buff is found by config ID alone, so one added earlier by another
                // skill is refreshed and reassigned to this skill rather than duplicated.
                var buff = component.getBuffById(effect.Buff[i]);
                if (buff == null)
                {
                    buff = new BuffInfo();
                    buff.source = source;
                    buff.target = target;
                    buff.skill = skill;
                    buff.config = buffConfig;

                    for (int j = 0; j < buff.config.Effect.Count; j++)
                    {
                        buff.effectConfig.Add(skill.GetEffectConfigById(buff.config.Effect[j]));
                    }
                    // Duration grows with level: Time 3 and LvTime 0.5 at level 3 give 3 + 0.5 * 2
                    // = 4.
                    buff.time = buff.config.Time + buff.config.LvTime * (skill.level - 1);

                    buff.interval = buff.config.Interval;
                    buff.commit();
                    // AddBuff runs add-time effects, so it is called only for new buffs; a
                    // refreshed buff does not run them again.
                    component.AddBuff(buff);
                    component.commit();

                    // An Fx holding the text null means the buff has no visual effect.
                    if (buff.config.Fx != "null")
                    {
                        FxEntity fxEntity = FxEntityPool.Get();
                        fxEntity.source = source;
                        fxEntity.target = target;
                        fxEntity.skill = skill;
                        
                        fxEntity.config = skill.GetFxConfig(buff.config.Fx);
                        fxEntity.lifeTime = buff.time;
                        source.GetComponent<FxComponent>().addFx(fxEntity);
                        source.GetComponent<FxComponent>().commit();

                        // Placement waits StartTime, then reads the target's position and facing
                        // at that moment; the move action keeps the effect alive for the buff's
                        // time.
                        fxEntity.AddAction(new InterruptDelayAction(fxEntity.config.StartTime, ()=> {
                            MoveComponent componet = target.GetComponent<MoveComponent>();
                            HeroModelComponent heroModelComponent = target.GetComponent<HeroModelComponent>();
                            var fxMoveComponent = fxEntity.GetComponent<MoveComponent>();
                            fxMoveComponent.pos = GetTargetPos(skill, fxEntity.config, componet, heroModelComponent);
                            fxMoveComponent.forward = componet.forward;
                            fxMoveComponent.commit();
                            // The target is passed as the entity to follow.
                            var action = CreateMoveAction(target, skill, fxEntity.config, componet, fxEntity);
                            if (action != null )
                            {
                                action.duration = buff.time;
                                fxEntity.AddAction(action);
                            }
                        }));
                    }
                }
                else
                {
                    buff.source = source;
                    buff.target = target;
                    buff.skill = skill;
                    // A refresh resets the remaining time and interval to their full values
                    // instead of adding to them.
                    buff.time = buff.config.Time + buff.config.LvTime * (skill.level - 1);
                    buff.interval = buff.config.Interval;
                    buff.commit();


                    if (buff.config.Fx != "null")
                    {
                        var fxEntity = source.GetComponent<FxComponent>().GetFxEntityBy(source, target, skill);
                        if (fxEntity != null)
                        {
                            //指向此技能的特效已存在，则延长其生命周期
                            fxEntity.lifeTime = buff.time;
                            // The move action is stretched too, so it does not end before the
                            // refreshed buff.
                            GetMoveActionByEntityOfType(fxEntity, fxEntity.config.MoveType).duration = buff.time;
                        }
                    }
                }
                // Both new and refreshed buffs are returned; buffs that IsAddBuff refuses are not.
                addList.Add(buff);
            }
        }
        return addList;
    }

    private bool IsAddBuff(SkillInfo skill, BuffConfig buffConfig, RoleStatusComponent roleStatusComponent)
    {
        // Only Defbuff buffs can be refused, and entities without a RoleStatusComponent accept
        // them.
        if (buffConfig.Type == BuffType.Defbuff)
        {
            if (roleStatusComponent != null)
            {
                if (roleStatusComponent.invincible > 0 || !roleStatusComponent.isCanAddDeBuff())
                {
                    return false;
                }
            }
            // Stun immunity refuses a debuff only when one of its effects is a Stun.
            if (roleStatusComponent != null && roleStatusComponent.immuneStun > 0 && IsHaveStunEffect(skill, buffConfig))
            {
                return false;
            }
        }
        return true;
    }

    private static bool IsHaveStunEffect(SkillInfo skill, BuffConfig buffConfig)
    {
        for (int i = 0; i < buffConfig.Effect.Count; i++)
        {
            if (skill.GetEffectConfigById(buffConfig.Effect[i]).Type == EffectType.Stun)
            {
                return true;
            }
        }
        return false;
    }

    protected static bool isCanAttack(BaseEntity target)
    {
       var component = target.GetComponent<RoleStatusComponent>();
        // An entity without a RoleStatusComponent is attackable; otherwise invincible must be
        // exactly 0.
        return component == null || component.invincible == 0;
    }
}
