/*
 * Deals attack-based damage. The source's attack is scaled by the effect config and skill level,
 * negated, and passed to DamageToTarget. Skill and buff triggers take the same path after
 * ValidTarget. When a bullet is the source, the hit is credited to whatever launched the first
 * bullet in its chain.
 */
using UnityEngine;
namespace Skill.Effect
{
    public class Damage_Effect_501 : Damage_Effect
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
            // The attack is read from the entity passed as source, which for a bullet is the
            // bullet's own AttributeComponent and not the caster's.
            float addValue = -GetFinalValue(attributeComponent.attackValue, effect, skill.level);
            if (source is BattleEntity)
            {
                DamageToTarget(source, target, skill, addValue, DamageType.DAMAGE);
                return;
            }
            // A source that is neither a BattleEntity nor a BulletEntity produces no damage.
            if (source is BulletEntity)
            {
                BattleEntity battleEntity = GetBulletSourceForCycle(source as BulletEntity);

                DamageToTarget(battleEntity, target, skill, addValue, DamageType.DAMAGE);
            }
        }

        /// <summary>
        /// 递归查找子弹源
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private BattleEntity GetBulletSource(BulletEntity source)
        {
            // Recurses through nested bullets until it reaches a source that is not a bullet.
            if (source.source is BulletEntity)
            {
                return GetBulletSource(source.source as BulletEntity);
            }
            return source.source as BattleEntity;
        }

        /// <summary>
        /// 递归查找子弹源，遍历的写法,查找子弹发射源
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private BattleEntity GetBulletSourceForCycle(BulletEntity source)
        {
            BulletEntity tmpBullet = source;
            // Walks source links through nested bullets. For example, bullet B fired by bullet A
            // fired by hero H returns H. The as-cast gives null when the last source is another
            // entity type.
            while (tmpBullet.source is BulletEntity)
            {
                tmpBullet = tmpBullet.source as BulletEntity;
            }
            return tmpBullet.source as BattleEntity;
        }
    }
}
