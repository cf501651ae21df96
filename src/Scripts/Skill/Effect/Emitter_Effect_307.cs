/*
 * Lobs a bullet from the right gun toward the skill's target point on a curved path. The distance
 * is the gap to the first skill target when one exists, otherwise the weapon-adjusted range.
 * ProjectileType 3 fixes the lifetime at config Time, while other types derive it from distance /
 * Speed. The CurveMoveAction always flies for distance / Speed and gets an upward starting speed
 * proportional to that duration. Effect buffs and the source's ATTACK_BEFORE buffs are then
 * applied; buff triggers do nothing.
 */
using UnityEngine;
namespace Skill.Effect
{
    /// <summary>
    ///  抛物线子弹生成器
    /// </summary>
    public class Emitter_Effect_307 : BaseEffect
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
            AttributeComponent newAttributeComponent = bulletEntity.GetComponent<AttributeComponent>();
            newAttributeComponent.attack.roleValue = GetFinalValue(attributeComponent.attackValue, effect, skill.level);
            MoveComponent newMoveComponent = bulletEntity.GetComponent<MoveComponent>();
            newMoveComponent.forward = getDirection(source, skill);
            // The horizontal velocity is the flattened direction times Speed; vertical motion
            // comes from InitUpSpeed.
            newMoveComponent.forward = newMoveComponent.forward * bulletEntity.config.Speed;
            newMoveComponent.pos = heroModelComponent.rightGunPos;
            newMoveComponent.commit();

            float distance = 0;
            if (bulletEntity.config.ProjectileType == 3)
            {
                if (skill.skillTarget.Count > 0)
                {
                    distance = Vector3.Distance(newMoveComponent.pos, skill.skillTarget[0].GetComponent<MoveComponent>().pos);
                }
                else
                {
                    // With no target, type 3 bases its range on MaxLength while other types use
                    // Speed * Time, both adjusted by GetSKillRange.
                    distance = attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, bulletEntity.config.MaxLength);
                }
                bulletEntity.lifeTime = bulletEntity.config.Time;
            }
            else
            {
                if (skill.skillTarget.Count > 0)
                {
                    distance = Vector3.Distance(newMoveComponent.pos, skill.skillTarget[0].GetComponent<MoveComponent>().pos);
                }
                else
                {
                    distance = bulletEntity.config.Speed * bulletEntity.config.Time;
                    distance = attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, distance);
                }
                // For example, 12 units at Speed 6 gives a lifetime of 2 seconds.
                bulletEntity.lifeTime = distance / bulletEntity.config.Speed;
            }
            bulletComponent.addBullet(bulletEntity);
            bulletComponent.commit();
            CurveMoveAction moveAction = bulletEntity.GetAction<CurveMoveAction>();
            moveAction.isComplete = false;
            moveAction.duration = bulletEntity.lifeTime;
            // The second assignment wins, so flight time is distance / Speed even for type 3,
            // whose lifetime stays config Time.
            moveAction.duration = distance / bulletEntity.config.Speed;

            // The upward speed scales with flight time: 2 seconds gives (0, 9.8, 0) and 1 second
            // gives (0, 4.9, 0).
            moveAction.InitUpSpeed = new Vector3(0, 4.9f * moveAction.duration, 0);
            bulletEntity.AddAction(moveAction);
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

        private static Vector3 getDirection(BaseEntity source, SkillInfo skill)
        {
            // Zeroing Y keeps the launch direction level before normalizing, so the arc alone
            // supplies height.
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
