/*
 * Changes the rate attribute for the target's weapon of the type given by effect.Param. The amount
 * comes from GetFinalValue with that weapon's configured Weight as the base. Skill use writes
 * skillValue, buff use writes buffValue, and removal subtracts from buffValue.
 */
using UnityEngine;

public class Modifier_Effect_702 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        var comp = target.GetComponent<AttributeComponent>();
        // effect.Param is parsed as an integer and cast to WeaponType, for example "2" becomes
        // (WeaponType)2. The target's WeaponComponent then looks up a matching weapon.
        var weaponInfo = target.GetComponent<WeaponComponent>().GetWeaponInfoByType((WeaponType)int.Parse(effect.Param));
        // If no weapon of that type is found, nothing changes.
        if (weaponInfo != null)
        {
            float value = GetFinalValue(weaponInfo.itemInfo.config.Weight, effect, skill.level);
            // The attribute entry is picked by the found weapon's own configured WeaponType, not
            // directly by the parsed Param.
            comp.attributeByWeapon[weaponInfo.itemInfo.config.WeaponType].rate.skillValue += value;
        }
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        var comp = target.GetComponent<AttributeComponent>();
        var weaponInfo = target.GetComponent<WeaponComponent>().GetWeaponInfoByType((WeaponType)int.Parse(effect.Param));
        if (weaponInfo != null)
        {
            float value = GetFinalValue(weaponInfo.itemInfo.config.Weight, effect, skill.level);
            comp.attributeByWeapon[weaponInfo.itemInfo.config.WeaponType].rate.buffValue += value;
        }
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        var comp = target.GetComponent<AttributeComponent>();
        // Removal looks the weapon up again and recomputes from its Weight, so it matches the
        // addition only if the same weapon, or one with the same Weight, is still found and the
        // level is unchanged. If none is found, nothing is subtracted.
        var weaponInfo = target.GetComponent<WeaponComponent>().GetWeaponInfoByType((WeaponType)int.Parse(effect.Param));
        if (weaponInfo != null)
        {
            float value = GetFinalValue(weaponInfo.itemInfo.config.Weight, effect, skill.level);
            comp.attributeByWeapon[weaponInfo.itemInfo.config.WeaponType].rate.buffValue -= value;
        }
    }
}
