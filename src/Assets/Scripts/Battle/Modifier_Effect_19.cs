/*
 * Adjusts the target's rotateSpeedRate attribute using GetFinalValue on the role plus equipment
 * value. Skill use accumulates into skillValue and buff use into buffValue, and removing the buff
 * subtracts a recomputed amount from buffValue.
 */
using UnityEngine;

public class Modifier_Effect_19 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        var comp = target.GetComponent<AttributeComponent>();
        // The base excludes skill and buff bonuses, so two applications both add the same amount
        // instead of growing from each other.
        float value = GetFinalValue(comp.rotateSpeedRate.roleValue + comp.rotateSpeedRate.equipValue, effect,
            skill.level);
        comp.rotateSpeedRate.skillValue += value;
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        var comp = target.GetComponent<AttributeComponent>();
        float value = GetFinalValue(comp.rotateSpeedRate.roleValue + comp.rotateSpeedRate.equipValue, effect,
            skill.level);
        comp.rotateSpeedRate.buffValue += value;
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        var comp = target.GetComponent<AttributeComponent>();
        // Removal recalculates instead of remembering the added value, so the two cancel only if
        // the role value, equipment value and skill level stayed the same in between.
        float value = GetFinalValue(comp.rotateSpeedRate.roleValue + comp.rotateSpeedRate.equipValue, effect,
            skill.level);
        comp.rotateSpeedRate.buffValue -= value;
    }
}
