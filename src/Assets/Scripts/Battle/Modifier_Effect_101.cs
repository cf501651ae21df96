/*
 * Raises the target's invincible counter when triggered by a skill or a buff, and lowers it when
 * the buff is removed, so overlapping sources stack. Modifier_Effect_1002 treats any value above
 * zero as active.
 */
using UnityEngine;

public class Modifier_Effect_101 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        target.GetComponent<RoleStatusComponent>().invincible++;
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        target.GetComponent<RoleStatusComponent>().invincible++;
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        // Only the buff increment is undone here. An increment made by ExecuteSkill has no
        // matching decrement in this class.
        target.GetComponent<RoleStatusComponent>().invincible--;
    }
}
