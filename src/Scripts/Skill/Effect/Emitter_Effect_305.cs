/*
 * Spawns a stretching bullet from the right gun along the source's facing that lives for config
 * Time. Its attack is the source's attackValue copied without GetFinalValue. A StretchMoveAction
 * receives config Speed, the source, and a reach of MaxLength adjusted by GetSKillRange for the
 * current weapon. Effect buffs and the source's ATTACK_BEFORE buffs are then applied. Buff
 * triggers do nothing.
 */
using UnityEngine;
namespace Skill.Effect
{
    /// <summary>
    /// 伸缩体子弹生成器
    /// </summary>
    public class Emitter_Effect_305 : BaseEffect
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
            bulletEntity.lifeTime = bulletEntity.config.Time;
            AttributeComponent newAttributeComponent = bulletEntity.GetComponent<AttributeComponent>();
            newAttributeComponent.attack.roleValue = attributeComponent.attackValue;
            MoveComponent newMoveComponent = bulletEntity.GetComponent<MoveComponent>();
            newMoveComponent.forward = moveComponent.forward;
            newMoveComponent.pos = heroModelComponent.rightGunPos;
            newMoveComponent.commit();
            bulletEntity.commit();

            bulletComponent.addBullet(bulletEntity);
            bulletComponent.commit();

            //执行法术效果 StretchMoveAction

            float distance = bulletEntity.config.Speed * bulletEntity.config.Time;

            // The reach comes from MaxLength, not Speed * Time. For example, MaxLength 8 with a
            // GetSKillRange result of 10 stretches to 10.
            distance = attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, bulletEntity.config.MaxLength);

            StretchMoveAction moveAction = bulletEntity.GetAction<StretchMoveAction>();
            moveAction.isComplete = false;
            // Speed sets how fast the body extends, and distance caps how far it goes.
            moveAction.Speed = bulletEntity.config.Speed;
            moveAction.distance = distance;
            moveAction.source = source;
            bulletEntity.AddAction(moveAction);

            GetBuffByEffect(source, bulletEntity, skill, effect);

            // The caster's ATTACK_BEFORE buffs are run against the bullet, so it, not the caster,
            // carries them.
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
