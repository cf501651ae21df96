/*
 * Changes the speed entry of one weapon type's attributes, picked by parsing effect.Param as an
 * integer. The amount comes from GetFinalValue using the skill's configured CD as its base. Skill
 * use adds to skillValue, buff use to buffValue, and removal subtracts from buffValue.
 */
using UnityEngine;

public class Modifier_Effect_15 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        // The base here is the skill's CD, not an attribute value, so the amount does not depend
        // on the target's current stats.
        float value = GetFinalValue(skill.skillConfig.CD, effect, skill.level);
        // Param "3", for example, selects (WeaponType)3. int.Parse throws a FormatException if
        // Param is not an integer.
        comp.attributeByWeapon[(WeaponType) int.Parse(effect.Param)].speed.skillValue += value;
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        float value = GetFinalValue(skill.skillConfig.CD, effect, skill.level);
        comp.attributeByWeapon[(WeaponType)int.Parse(effect.Param)].speed.buffValue += value;
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        AttributeComponent comp = target.GetComponent<AttributeComponent>();
        // The removal recomputes from CD and level, so it matches the addition as long as the
        // skill config and level have not changed.
        float value = GetFinalValue(skill.skillConfig.CD, effect, skill.level);
        comp.attributeByWeapon[(WeaponType)int.Parse(effect.Param)].speed.buffValue -= value;
    }
}
