/*
 * Fires a straight bullet from the source's right gun along the source's current facing. The
 * bullet's attack comes from the source's attack through GetFinalValue, and its velocity is the
 * facing times config Speed. A DirectionMoveAction sets how long it flies, and that duration also
 * becomes the bullet's lifetime. After registration the bullet receives the effect's buffs and
 * then the source's ATTACK_BEFORE buffs. Buff triggers do nothing.
 */
using UnityEngine;
namespace Skill.Effect
{
    /// <summary>
    /// 直线子弹生成器(水平)
    /// </summary>
    public class Emitter_Effect_301 : BaseEffect
    {

        public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
            BulletComponent bulletComponent = source.GetComponent<BulletComponent>();
            MoveComponent moveComponent = source.GetComponent<MoveComponent>();
            BuffComponent buffComponent = source.GetComponent<BuffComponent>();
            HeroModelComponent heroModelComponent = source.GetComponent<HeroModelComponent>();
            BulletEntity bulletEntity = new BulletEntity(source, skill, effect);
            AttributeComponent newAttributeComponent = bulletEntity.GetComponent<AttributeComponent>();
            newAttributeComponent.attack.roleValue = GetFinalValue(attributeComponent.attackValue, effect, skill.level);
            MoveComponent newMoveComponent = bulletEntity.GetComponent<MoveComponent>();
            newMoveComponent.forward = moveComponent.forward;
            // Forward doubles as velocity: the copied facing is multiplied by config Speed.
            newMoveComponent.forward = newMoveComponent.forward * bulletEntity.config.Speed;
            newMoveComponent.pos = heroModelComponent.rightGunPos;
            newMoveComponent.commit();

            bulletComponent.addBullet(bulletEntity);
            bulletComponent.commit();

            //执行法术效果 DirectionMoveAction

            WeaponComponent weaponComponent = source.GetComponent<WeaponComponent>();
            DirectionMoveAction moveAction = bulletEntity.GetAction<DirectionMoveAction>();
            moveAction.isComplete = false;
            float distance = bulletEntity.config.Speed * bulletEntity.config.Time;
            // The nominal distance Speed * Time is adjusted by GetSKillRange for the current
            // weapon type, then divided by Speed to get a flight time. For example, Speed 10 and
            // Time 2 give 20; if GetSKillRange returns 25, the bullet flies for 2.5 seconds.
            moveAction.duration = attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, distance) / bulletEntity.config.Speed;
            bulletEntity.lifeTime = moveAction.duration;

            bulletEntity.AddAction(moveAction);

            GetBuffByEffect(source, bulletEntity, skill, effect);

            // Each ATTACK_BEFORE buff of the caster runs with the bullet as its target, so the
            // bullet carries those changes instead of the caster.
            for (int i = 0; i < buffComponent.buffs.Count; i++)
            {
                BuffInfo buff = buffComponent.buffs[i];
                if (buff.config.Occasion == ExecuteTime.ATTACK_BEFORE)
                {
                    SkillExecutor.ExecuteBuff(source, bulletEntity, buff);
                }
            }
        }

        public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {

        }

        private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {

        }
    }
}
