/*
 * Adds the effect's buffs to a valid target through the inherited GetBuffByEffect, and only does
 * so when it is triggered as a buff.
 */
using UnityEngine;

public class Modifier_Effect_1001 : BaseEffect
{
    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        GetBuffByEffect(source, target, skill, effect);
    }
}
