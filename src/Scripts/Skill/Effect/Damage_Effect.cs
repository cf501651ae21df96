/*
 * Turns one hit into DamageInfo records queued on the target's DamageComponent. Subclasses work
 * out the raw signed amount and call DamageToTarget. Box targets and invincible targets return
 * early. Otherwise the hit rolls for dodge, is scaled by the damage-add and damage-reduce rates,
 * and then rolls for either guard or crit. Thorns and life steal add side records. Every record,
 * including the reflected and life-steal ones, goes into the target's DamageComponent, which is
 * left to apply them.
 */
using UnityEngine;
namespace Skill.Effect
{
    public class Damage_Effect : BaseEffect
    {

        /// <summary>
        /// The sign of addValue comes from the caller. Later stages only multiply it and never
        /// replace it, so that sign carries through guard, crit, thorns and life steal.
        /// </summary>
        protected void DamageToTarget(BaseEntity source, BaseEntity target, SkillInfo skillInfo, float addValue, DamageType damageType)
        {
            DamageComponent damageComponent = target.GetComponent<DamageComponent>();
            DamageInfo damageInfo = new DamageInfo();
            damageInfo.source = source;
            damageInfo.target = target;
            damageInfo.skill = skillInfo;
            //物件伤害
            if (target is BoxEntity)
            {
                // Box entities always get a value of -1 whatever addValue is. They skip
                // invincibility, dodge and every attribute lookup, so they need no
                // RoleStatusComponent or AttributeComponent.
                damageInfo.value = -1;
                damageInfo.damageType = damageType;
                damageComponent.AddDamage(damageInfo);
                return;
            }

            RoleStatusComponent roleStateComponent = target.GetComponent<RoleStatusComponent>();
            // Any positive invincible count blocks the hit. The record is still queued, typed
            // Invincible, with no value assigned.
            if (roleStateComponent.invincible > 0)
            {
                damageInfo.damageType = DamageType.Invincible;
                damageComponent.AddDamage(damageInfo);
                return;
            }

            damageInfo.damageType = damageType;

            AttributeComponent sourceAttribute = source.GetComponent<AttributeComponent>();
            AttributeComponent targetAttribute = target.GetComponent<AttributeComponent>();

            // A dodged hit is queued as type Dodge with no value assigned. Scaling, guard, crit,
            // thorns and life steal never run for it.
            if (CalcDodge(targetAttribute, damageInfo))
            {
                damageComponent.AddDamage(damageInfo);
                return;
            }

            // Both rates add into one multiplier. For example, addValue -100 with damageAdd 0.2
            // and damageReduce -0.1 gives -100 * 1.1 = -110.
            float reduceRate = sourceAttribute.damageAdd.value + targetAttribute.damageReduce.value;
            damageInfo.value = addValue * (1 + reduceRate);

            // Guard and crit exclude each other: a guarded hit never rolls for a crit.
            if (!CalcGuard(sourceAttribute, targetAttribute, damageInfo))
            {
                CalcCritical(sourceAttribute, damageInfo);
            }

            // Thorns and life steal use the value left after guard or crit, and both are queued
            // before the main record.
            CalcThorns(damageComponent, targetAttribute, source, target, damageInfo);
            CalcLifeSteal(damageComponent, sourceAttribute, source, target, damageInfo);
            damageComponent.AddDamage(damageInfo);
        }
        /// <summary>
        /// 闪避
        /// </summary>
        /// <param name="targetAttribute"></param>
        /// <param name="damageInfo"></param>
        /// <returns></returns>
        private bool CalcDodge(AttributeComponent targetAttribute, DamageInfo damageInfo)
        {
            if (Utils.CountRoundRandom(0f, 1f) <= targetAttribute.dodge.value)
            {
                damageInfo.damageType = DamageType.Dodge;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 暴击
        /// </summary>
        /// <param name="sourceAttribute"></param>
        /// <param name="damageInfo"></param>
        public void CalcCritical(AttributeComponent sourceAttribute, DamageInfo damageInfo)
        {
            if (sourceAttribute.critical.value > 0 && Utils.CountRoundRandom(0f, 1f) < sourceAttribute.critical.value)
            {
                // A hit of -110 with criticalDamage 1.5 becomes -165.
                damageInfo.value *= sourceAttribute.criticalDamage.value;
                damageInfo.damageType = DamageType.CRITICAL;
            }
        }

        public bool CalcGuard(AttributeComponent sourceAttribute, AttributeComponent targetAttribute, DamageInfo damageInfo)
        {
            if (targetAttribute.guard.value > 0 && Utils.CountRoundRandom(0f, 1f) < targetAttribute.guard.value)
            {
                // A guard halves the hit, so -110 becomes -55.
                damageInfo.value *= 0.5f;
                damageInfo.damageType = DamageType.GAUARD;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 反弹
        /// </summary>
        /// <param name="targetAttribute"></param>
        /// <param name="damageInfo"></param>
        public void CalcThorns(DamageComponent damageComponent, AttributeComponent targetAttribute, BaseEntity source, BaseEntity target, DamageInfo damageInfo)
        {
            if (targetAttribute.thorns.value != 0)
            {
                DamageInfo thornsInfo = new DamageInfo();
                thornsInfo.source = target;
                thornsInfo.target = source;
                thornsInfo.skill = damageInfo.skill;
                // Source and target are swapped, so the reflected share is credited to the
                // original target. For example, thorns 0.2 on a hit of -110 gives -22.
                thornsInfo.value = (targetAttribute.thorns.value) * damageInfo.value;
                thornsInfo.damageType = DamageType.Thorns;
                damageComponent.AddDamage(thornsInfo);
            }
        }

        public void CalcLifeSteal(DamageComponent damageComponent, AttributeComponent sourceAttribute, BaseEntity source, BaseEntity target, DamageInfo damageInfo)
        {
            if (sourceAttribute.lifeSteal.value != 0)
            {
                DamageInfo lifeStealInfo = new DamageInfo();
                lifeStealInfo.source = source;
                lifeStealInfo.target = source;
                lifeStealInfo.skill = damageInfo.skill;
                // The negation flips the sign. With lifeSteal 0.1, a hit of -110 gives +11,
                // recorded with the attacker as both source and target.
                lifeStealInfo.value = -(sourceAttribute.lifeSteal.value) * damageInfo.value;
                lifeStealInfo.damageType = DamageType.LifeSteal;
                damageComponent.AddDamage(lifeStealInfo);
            }
        }
    }
}
