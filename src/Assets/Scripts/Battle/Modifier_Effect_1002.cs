/*
 * Adds the buffs listed in an effect config to a target, skipping any buff the target already
 * holds from the same skill. Both entry points check the target first, and when a bullet triggers
 * the buff, the bullet's shooter becomes the source. The overridden GetBuffByEffect builds each
 * BuffInfo from the skill's buff and effect configs, commits it, hands it to the target's
 * BuffComponent and returns the list of buffs it added.
 */
using System.Collections.Generic;
using UnityEngine;

public class Modifier_Effect_1002 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        GetBuffByEffect(source, target, skill, effect);
    }
    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        // A bullet as source is swapped for the entity that fired it, so the new buffs record the
        // shooter as their source.
        if (source is BulletEntity)
        {
            BulletEntity bulletEntity = source as BulletEntity;
            var target1 = bulletEntity.source;
            GetBuffByEffect(target1, target, skill, effect);
            return;
        }

        GetBuffByEffect(source, target, skill, effect);
    }

    //给目标添加buff, 但是如果目标身上存在会破坏这个buff的buff, 则不添加buff
    protected override List<BuffInfo> GetBuffByEffect(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        var back = new List<BuffInfo>();
        var buffComponent = target.GetComponent<BuffComponent>();
        var roleStatusComponent = target.GetComponent<RoleStatusComponent>();
        // Returns null, not an empty list, when the target has no BuffComponent or is dead. A
        // target without a RoleStatusComponent counts as alive.
        if (buffComponent == null || roleStatusComponent != null && roleStatusComponent.isDead)
        {
            return null;
        }
        
        for (int i = 0; i < effect.Buff.Count; i++)
        {
            var buffId = skill.GetBuffConfigById(effect.Buff[i]);
            // invincible is a counter, so any value above zero triggers the skip. A target with no
            // RoleStatusComponent never skips.
            if (buffId.Type == BuffType.Defbuff && roleStatusComponent != null && roleStatusComponent.invincible > 0)
            {
                //如果是护盾类型的buff, 如果角色存在无敌状态,则跳过
                continue;
            }
            
            // A buff id already applied by this skill is skipped, so applying the effect again
            // neither stacks nor refreshes the existing buff.
            if (!buffComponent.HasBuffBySkill(skill, effect.Buff[i]))
            {
                var buff = new BuffInfo();
                buff.source = source;
                buff.target = target;
                buff.skill = skill;
                buff.skill.skillConfig = skill.skillConfig;
                buff.skill.effects = skill.effects;
                buff.skill.buffConfigs = skill.buffConfigs;
                buff.skill.projectileConfigs = skill.projectileConfigs;
                buff.config = buffId;
                for (int j = 0; j < buff.config.Effect.Count; j++)
                {
                    // Each effect id in the buff config is resolved through the skill, and the
                    // result is stored on the buff for later triggering.
                    buff.effectConfig.Add(skill.GetEffectConfigById(buff.config.Effect[j]));
                }

                // A configured Time of 0 means the buff never runs out, so it is stored as
                // float.MaxValue.
                buff.time = buff.config.Time == 0 ? float.MaxValue : buff.config.Time;
                buff.interval = buff.config.Interval;
                buff.commit();
                buffComponent.AddBuff(buff);
                buffComponent.commit();
                back.Add(buff);
            }
        }

        // The list holds only the buffs added in this call. It is empty when every buff was
        // skipped.
        return back;
    }
}
