/*
 * Raises a target's damage reduction by an amount GetFinalValue derives from its role and
 * equipment damage reduction, the effect config and the skill level. Skill use adds to the skill
 * value, while buffs add to the buff value and RemoveBuff subtracts it again.
 */
using UnityEngine;

public class Modifier_Effect_16 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        // The base leaves out skill and buff values, so earlier bonuses do not change the size of
        // this one.
        float value = GetFinalValue(comp.damageReduce.roleValue + comp.damageReduce.equipValue, effect, skill.level);
        comp.damageReduce.skillValue += value;
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        
        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        float value = GetFinalValue(comp.damageReduce.roleValue + comp.damageReduce.equipValue, effect, skill.level);
        comp.damageReduce.buffValue += value;
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        // The amount is recomputed rather than stored, so it matches what ExecuteBuff added only
        // if those inputs are unchanged.
        float value = GetFinalValue(comp.damageReduce.roleValue + comp.damageReduce.equipValue, effect, skill.level);
        comp.damageReduce.buffValue -= value;
    }
}
