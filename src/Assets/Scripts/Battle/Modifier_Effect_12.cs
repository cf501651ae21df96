/*
 * Changes the target's lifeSteal attribute by a GetFinalValue amount computed from its role plus
 * equipment value. Skill use writes skillValue and buff use writes buffValue. Removing the buff
 * subtracts a freshly computed amount from buffValue.
 */
using UnityEngine;

public class Modifier_Effect_12 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        // Only the role and equipment parts form the base, so earlier skill or buff bonuses do not
        // enlarge this one.
        float value = GetFinalValue(comp.lifeSteal.roleValue + comp.lifeSteal.equipValue, effect, skill.level);
        comp.lifeSteal.skillValue += value;
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        
        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        float value = GetFinalValue(comp.lifeSteal.roleValue + comp.lifeSteal.equipValue, effect, skill.level);
        comp.lifeSteal.buffValue += value;
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        // Removal recomputes rather than storing the added amount, so the two match only if the
        // role value, equipment value and skill level stayed the same. skillValue has no matching
        // removal.
        float value = GetFinalValue(comp.lifeSteal.roleValue + comp.lifeSteal.equipValue, effect, skill.level);
        comp.lifeSteal.buffValue -= value;
    }
}
