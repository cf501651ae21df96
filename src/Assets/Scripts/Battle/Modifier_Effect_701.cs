/*
 * Adds a fixed 1 to the first entry of one weapon type's attributes, picked by parsing
 * effect.Param. Skill use adds to skillValue and buff use to buffValue, and buff removal subtracts
 * 1 from buffValue.
 */
using UnityEngine;

public class Modifier_Effect_701 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        // The step is a constant 1, not a GetFinalValue result, so the skill level has no effect.
        // int.Parse throws a FormatException if Param is not an integer.
        target.GetComponent<AttributeComponent>().attributeByWeapon[(WeaponType) int.Parse(effect.Param)].first
            .skillValue += 1;
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        target.GetComponent<AttributeComponent>().attributeByWeapon[(WeaponType) int.Parse(effect.Param)].first
            .buffValue += 1;
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        // Removal takes back exactly the 1 added by ExecuteBuff; the skillValue increment stays.
        target.GetComponent<AttributeComponent>().attributeByWeapon[(WeaponType) int.Parse(effect.Param)].first
            .buffValue -= 1;
    }
}
