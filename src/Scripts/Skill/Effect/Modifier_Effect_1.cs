/*
 * Raises the target's attack by a value derived from its role plus equipment attack, scaled by the
 * effect config and skill level. A skill cast adds to skillValue, and this class has no matching
 * removal for it. A buff adds to buffValue, and RemoveBuff subtracts.
 */
using UnityEngine;
namespace Skill.Effect
{
    public class Modifier_Effect_1 : BaseEffect
    {

        public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            if (!ValidTarget(source, target, effect)) return;
            AttributeComponent attributeComponent = target.GetComponent<AttributeComponent>();

            // For example, role 100 plus equip 20 gives a base of 120; if GetFinalValue returns
            // 12, skillValue grows by 12 on each cast.
            float value = GetFinalValue(attributeComponent.attack.roleValue + attributeComponent.attack.equipValue, effect, skill.level);
            attributeComponent.attack.skillValue += value;
        }

        public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            if (!ValidTarget(source, target, effect)) return;
            AttributeComponent attributeComponent = target.GetComponent<AttributeComponent>();
            float value = GetFinalValue(attributeComponent.attack.roleValue + attributeComponent.attack.equipValue, effect, skill.level);
            attributeComponent.attack.buffValue += value;
        }

        public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            AttributeComponent attributeComponent = target.GetComponent<AttributeComponent>();
            // Removal recomputes the value from the current role and equip attack, so it cancels
            // the earlier addition exactly only while those stay unchanged. It also skips
            // ValidTarget.
            float value = GetFinalValue(attributeComponent.attack.roleValue + attributeComponent.attack.equipValue, effect, skill.level);
            attributeComponent.attack.buffValue -= value;
        }
    }
}
