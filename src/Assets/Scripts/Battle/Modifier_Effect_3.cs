/*
 * Changes the target's attackSpeed attribute using GetFinalValue on its role plus equipment value.
 * Skill use adds to skillValue and buff use to buffValue, and removing the buff subtracts the
 * recomputed amount from buffValue.
 */
using UnityEngine;

public class Modifier_Effect_3 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        // Excluding skillValue and buffValue from the base means stacked effects each add an
        // amount computed from the same unboosted value.
        float value = GetFinalValue(comp.attackSpeed.roleValue + comp.attackSpeed.equipValue, effect, skill.level);
        comp.attackSpeed.skillValue += value;
    }
    
    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        
        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        float value = GetFinalValue(comp.attackSpeed.roleValue + comp.attackSpeed.equipValue, effect, skill.level);
        comp.attackSpeed.buffValue += value;
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        // Because the amount is recomputed, removal undoes the buff exactly only if the role
        // value, equipment value and skill level have not changed. Skill additions stay.
        float value = GetFinalValue(comp.attackSpeed.roleValue + comp.attackSpeed.equipValue, effect, skill.level);
        comp.attackSpeed.buffValue -= value;
    }
}
