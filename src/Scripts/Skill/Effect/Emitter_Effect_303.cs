/*
 * Fires a bullet from the right gun toward the skill's target point on the horizontal plane. When
 * the skill has targets, it homes on the first one with a TraceMoveAction; otherwise it flies
 * straight with a DirectionMoveAction. ProjectileType 3 changes two things: its lifetime is config
 * Time directly, and its straight path length is MaxLength instead of Speed * Time. Effect buffs
 * and the source's ATTACK_BEFORE buffs are applied after movement is set. Buff triggers do
 * nothing.
 */
using UnityEngine;
namespace Skill.Effect
{
    /// <summary>
    /// 直线子弹生成器(水平)
    /// </summary>
    public class Emitter_Effect_303 : BaseEffect
    {

        public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
            BulletComponent bulletComponent = source.GetComponent<BulletComponent>();
            MoveComponent moveComponent = source.GetComponent<MoveComponent>();
            BuffComponent buffComponent = source.GetComponent<BuffComponent>();
            HeroModelComponent heroModelComponent = source.GetComponent<HeroModelComponent>();
            WeaponComponent weaponComponent = source.GetComponent<WeaponComponent>();
            BulletEntity bulletEntity = new BulletEntity(source, skill, effect);

            // For example, with Speed 10 and Time 2, type 3 lives 2 seconds, and any other type
            // lives GetSKillRange(weapon, 20) / 10.
            if (bulletEntity.config.ProjectileType == 3)
            {
                bulletEntity.lifeTime = bulletEntity.config.Time;
            }
            else
            {
                float distance = bulletEntity.config.Speed * bulletEntity.config.Time;
                bulletEntity.lifeTime = attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, distance) / bulletEntity.config.Speed;
            }

            AttributeComponent newAttributeComponent = bulletEntity.GetComponent<AttributeComponent>();
            newAttributeComponent.attack.roleValue = GetFinalValue(attributeComponent.attackValue, effect, skill.level);
            MoveComponent newMoveComponent = bulletEntity.GetComponent<MoveComponent>();
            newMoveComponent.forward = getDirection(source, skill);
            newMoveComponent.forward = newMoveComponent.forward * bulletEntity.config.Speed;
            newMoveComponent.pos = heroModelComponent.rightGunPos;
            newMoveComponent.commit();
            bulletComponent.addBullet(bulletEntity);
            bulletComponent.commit();

            //执行法术效果 TraceMoveAction
            if (skill.skillTarget.Count > 0)
            {
                TraceMoveAction moveAction = bulletEntity.GetAction<TraceMoveAction>();
                // The per-frame turn comes from config RotateAngle, adjusted by GetSKillTrace for
                // the weapon type.
                moveAction.perFrameAngle = attributeComponent.GetSKillTrace(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, bulletEntity.config.RotateAngle);
                moveAction.target = skill.skillTarget[0];
                moveAction.isComplete = false;
                // Duration is the launch-time distance from the gun to the first target divided by
                // speed. For example, 15 units at speed 10 gives 1.5 seconds; the target moving
                // afterwards does not change it.
                moveAction.duration = Vector3.Distance(newMoveComponent.pos, skill.skillTarget[0].GetComponent<MoveComponent>().pos) / bulletEntity.config.Speed;
                bulletEntity.AddAction(moveAction);

            }
            else
            {
                DirectionMoveAction moveAction = bulletEntity.GetAction<DirectionMoveAction>();
                moveAction.isComplete = false;

                // For type 3 the flight duration comes from MaxLength while the lifetime was set
                // from config Time, so the two are set independently.
                if (bulletEntity.config.ProjectileType == 3)
                {
                    float distance = bulletEntity.config.MaxLength;
                    moveAction.duration = attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, distance) / bulletEntity.config.Speed;
                }
                else
                {
                    float distance = bulletEntity.config.Speed * bulletEntity.config.Time;
                    moveAction.duration = attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, distance) / bulletEntity.config.Speed;
                }

                bulletEntity.AddAction(moveAction);
            }
            GetBuffByEffect(source, bulletEntity, skill, effect);

            for (int i = 0; i < buffComponent.buffs.Count; i++)
            {
                BuffInfo buff = buffComponent.buffs[i];
                if (buff.config.Occasion == ExecuteTime.ATTACK_BEFORE)
                {
                    SkillExecutor.ExecuteBuff(source, bulletEntity, buff);
                }
            }
        }

        /// <summary>
        /// Zeroing Y before normalizing keeps the shot level. If the target point lies straight
        /// above or below the gun, the horizontal vector is zero and Unity's normalized returns a
        /// zero vector.
        /// </summary>
        private static Vector3 getDirection(BaseEntity source, SkillInfo skill)
        {
            Vector3 direction = skill.targetPoint - source.GetComponent<HeroModelComponent>().rightGunPos;
            direction.y = 0;

            return direction.normalized;

        }

        public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {

        }

        private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {

        }
    }
}
