/*
 * Damages the target through DamageToTarget with an amount built only from the effect config and
 * skill level on a base of 0. The amount is not negated. BattleEntity and SafeAreaEntity sources
 * are credited directly. A bullet source is credited to its immediate source.
 */
using UnityEngine;
namespace Skill.Effect
{
    public class Damage_Effect_502 : Damage_Effect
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
            float addValue = GetFinalValue(0, effect, skill.level);
            if (source is BattleEntity || source is SafeAreaEntity)
            {
                DamageToTarget(source, target, skill, addValue, DamageType.DAMAGE);
                return;
            }
            if (source is BulletEntity)
            {
                BulletEntity bulletEntity = source as BulletEntity;
                // Only one level of bullet source is followed here, unlike the chain walk in the
                // 501 effect. Whatever entity type that source is, it is passed on as is.
                DamageToTarget(bulletEntity.source, target, skill, addValue, DamageType.DAMAGE);
            }
        }
    }
}
