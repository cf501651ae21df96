/*
 * Queues a CURE record on the target, built directly so every DamageToTarget stage is bypassed.
 * The amount is the source's maxHpValue scaled by the effect config and skill level.
 */
using UnityEngine;
namespace Skill.Effect
{
    public class Damage_Effect_504 : Damage_Effect
    {

        public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            if (!ValidTarget(source, target, effect)) return;
            ExecuteToTarget(source, target, skill, effect);
        }

        public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            if (!ValidTarget(source, target, effect)) return;
            ExecuteToTarget(source, target, skill, effect);
        }

        private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
            // The base is the source's max HP, not the target's, so the same effect gives more
            // when cast by a sturdier caster.
            float addValue = GetFinalValue(attributeComponent.maxHpValue, effect, skill.level);

            DamageInfo damageInfo = new DamageInfo();
            damageInfo.source = source;
            damageInfo.target = target;
            damageInfo.skill = skill;
            damageInfo.value = addValue;
            damageInfo.damageType = DamageType.CURE;
            target.GetComponent<DamageComponent>().AddDamage(damageInfo);
        }
    }
}
