/*
 * Adjusts the target's guard attribute using GetFinalValue on its role plus equipment guard. Skill
 * use adds to skillValue and buff use to buffValue, and buff removal subtracts a recomputed amount
 * from buffValue.
 */
using UnityEngine;

public class Modifier_Effect_13 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        
        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        // The base is role plus equipment only, so bonuses from other skills and buffs do not feed
        // into this amount.
        float value = GetFinalValue(comp.guard.roleValue + comp.guard.equipValue, effect, skill.level);
        comp.guard.skillValue += value;
        
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        
        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        float value = GetFinalValue(comp.guard.roleValue + comp.guard.equipValue, effect, skill.level);
        comp.guard.buffValue += value;
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        // The amount is recalculated at removal, so it cancels the buff exactly only if the role
        // value, equipment value and skill level have not changed. The skill bonus is left in
        // place.
        float value = GetFinalValue(comp.guard.roleValue + comp.guard.equipValue, effect, skill.level);
        comp.guard.buffValue -= value;
    }
}
