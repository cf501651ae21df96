/*
 * Changes the target's moveSpeedRate attribute using GetFinalValue on its role plus equipment
 * value, the effect and the skill level. Skill use adds to skillValue, buff use to buffValue, and
 * buff removal subtracts a recomputed amount from buffValue.
 */
using UnityEngine;

public class Modifier_Effect_6 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        // The base excludes skill and buff contributions, so several active effects each add an
        // amount computed from the same base.
        float value = GetFinalValue(comp.moveSpeedRate.roleValue + comp.moveSpeedRate.equipValue, effect, skill.level);
        comp.moveSpeedRate.skillValue += value;
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        
        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        float value = GetFinalValue(comp.moveSpeedRate.roleValue + comp.moveSpeedRate.equipValue, effect, skill.level);
        comp.moveSpeedRate.buffValue += value;
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        // The subtraction is computed afresh, so it equals the buff's addition only while the role
        // value, equipment value and skill level have not changed. The skillValue part stays.
        float value = GetFinalValue(comp.moveSpeedRate.roleValue + comp.moveSpeedRate.equipValue, effect, skill.level);
        comp.moveSpeedRate.buffValue -= value;
    }
}
