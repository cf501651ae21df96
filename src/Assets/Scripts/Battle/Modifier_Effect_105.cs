/*
 * Counts hit-motion immunity for BattleEntity targets. Skill or buff use increments
 * immuneHitMotion and commits, and removing the buff decrements it and commits.
 */
using UnityEngine;

public class Modifier_Effect_105 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        // Only BattleEntity targets are counted; other entities that pass ValidTarget are ignored.
        if (target is BattleEntity)
        {
            var roleStateComponent = target.GetComponent<RoleStatusComponent>();
            roleStateComponent.immuneHitMotion ++ ;
            roleStateComponent.commit();
        }
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        if (target is BattleEntity)
        {
            var roleStateComponent = target.GetComponent<RoleStatusComponent>();
            roleStateComponent.immuneHitMotion ++ ;
            roleStateComponent.commit();
        }
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        // Removal checks neither the target type nor the counter's value, so it has to match a
        // buff application that did increment immuneHitMotion, or the counter goes below zero.
        var roleStateComp = target.GetComponent<RoleStatusComponent>();
        roleStateComp.immuneHitMotion -- ;
        roleStateComp.commit();
    }
}
