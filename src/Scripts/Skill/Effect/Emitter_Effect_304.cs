/*
 * Places an area bullet at the skill's target point that stays there for config Time. Skill and
 * buff triggers run identical code, and neither checks ValidTarget. The bullet's attack is the
 * source's attackValue copied as is, not passed through GetFinalValue, so the effect's level
 * scaling does not change it. The bullet is committed and registered with the source's
 * BulletComponent, then given a KeepPosAction lasting config Time. It then receives the effect
 * buffs and the source's ATTACK_BEFORE buffs.
 */
using UnityEngine;
namespace Skill.Effect
{
    /// <summary>
    /// 范围子弹生成器
    /// </summary>
    public class Emitter_Effect_304 : BaseEffect
    {

        public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
            BulletComponent bulletComponent = source.GetComponent<BulletComponent>();
            MoveComponent moveComponent = source.GetComponent<MoveComponent>();
            BuffComponent buffComponent = source.GetComponent<BuffComponent>();
            HeroModelComponent heroModelComponent = source.GetComponent<HeroModelComponent>();
            BulletEntity bulletEntity = new BulletEntity(source, skill, effect);
            bulletEntity.lifeTime = bulletEntity.config.Time;
            AttributeComponent newAttributeComponent = bulletEntity.GetComponent<AttributeComponent>();
            // Raw copy: a source attackValue of 80 gives the bullet 80 at every skill level.
            newAttributeComponent.attack.roleValue = attributeComponent.attackValue;
            MoveComponent newMoveComponent = bulletEntity.GetComponent<MoveComponent>();
            //适合循环光环类技能
            newMoveComponent.forward = moveComponent.forward;
            // The area spawns at the skill's target point rather than at a gun position.
            newMoveComponent.pos = skill.targetPoint;
            newMoveComponent.commit();
            bulletEntity.commit();

            bulletComponent.addBullet(bulletEntity);
            bulletComponent.commit();

            KeepPosAction moveAction = bulletEntity.GetAction<KeepPosAction>();
            moveAction.isComplete = false;
            // Lifetime and hold duration both equal config Time, so the area stays put for its
            // whole life.
            moveAction.duration = bulletEntity.config.Time;
            bulletEntity.AddAction(moveAction);
            GetBuffByEffect(source, bulletEntity, skill, effect);
            // Each ATTACK_BEFORE buff of the caster runs with the bullet as target, so the area
            // carries those changes.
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
        /// A buff trigger spawns the same area as a skill cast, and every call creates a new
        /// bullet.
        /// </summary>
        public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
            BulletComponent bulletComponent = source.GetComponent<BulletComponent>();
            MoveComponent moveComponent = source.GetComponent<MoveComponent>();
            BuffComponent buffComponent = source.GetComponent<BuffComponent>();
            HeroModelComponent heroModelComponent = source.GetComponent<HeroModelComponent>();
            BulletEntity bulletEntity = new BulletEntity(source, skill, effect);
            bulletEntity.lifeTime = bulletEntity.config.Time;
            AttributeComponent newAttributeComponent = bulletEntity.GetComponent<AttributeComponent>();
            newAttributeComponent.attack.roleValue = attributeComponent.attackValue;
            MoveComponent newMoveComponent = bulletEntity.GetComponent<MoveComponent>();
            //适合循环光环类技能
            newMoveComponent.forward = moveComponent.forward;
            newMoveComponent.pos = skill.targetPoint;
            newMoveComponent.commit();
            bulletEntity.commit();

            bulletComponent.addBullet(bulletEntity);
            bulletComponent.commit();

            KeepPosAction moveAction = bulletEntity.GetAction<KeepPosAction>();
            moveAction.isComplete = false;
            moveAction.duration = bulletEntity.config.Time;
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

        private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {

        }
    }
}
