/*
 * Adds the buffs listed in the effect config to a target that passes ValidTarget, using the
 * inherited GetBuffByEffect, whether it is triggered as a skill or as a buff.
 */
using UnityEngine;

public class Modifier_Effect_1000 : BaseEffect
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

        // When a bullet triggers the buff, the bullet's own source is passed on as the buff's
        // source, so the buff is credited to the entity that fired it.
        if (source is BulletEntity)
        {
            BulletEntity bulletEntity = source as BulletEntity;
            var target1 = bulletEntity.source;
            GetBuffByEffect(target1, target, skill, effect);
            return;
        }

        GetBuffByEffect(source, target, skill, effect);
    }
}
