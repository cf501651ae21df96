/*
 * Spawns a bullet that follows the source for the skill's cast time, starting at the right gun
 * with the source's facing. Its attack comes from the source's attack through GetFinalValue. Its
 * lifetime and its FollowMoveAction duration both equal CastTime. It receives the effect buffs and
 * the source's ATTACK_BEFORE buffs before it is added to the BulletComponent. Buff triggers do
 * nothing.
 */
using UnityEngine;
namespace Skill.Effect
{
    public class Emitter_Effect_302 : BaseEffect
    {
        public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
            BulletComponent bulletComponent = source.GetComponent<BulletComponent>();
            MoveComponent moveComponent = source.GetComponent<MoveComponent>();
            BuffComponent buffComponent = source.GetComponent<BuffComponent>();
            HeroModelComponent heroModelComponent = source.GetComponent<HeroModelComponent>();
            BulletEntity bulletEntity = new BulletEntity(source, skill, effect);
            bulletEntity.lifeTime = skill.skillConfig.CastTime;//技能施法时间
            AttributeComponent newAttributeComponent = bulletEntity.GetComponent<AttributeComponent>();
            newAttributeComponent.attack.roleValue = GetFinalValue(attributeComponent.attackValue, effect, skill.level);
            MoveComponent newMoveComponent = bulletEntity.GetComponent<MoveComponent>();
            newMoveComponent.pos = heroModelComponent.rightGunPos;
            // Forward stays the plain facing and is not scaled by speed, because FollowMoveAction
            // drives the motion from the source.
            newMoveComponent.forward = moveComponent.forward;
            newMoveComponent.commit();

            FollowMoveAction moveAction = bulletEntity.GetAction<FollowMoveAction>();
            moveAction.source = source;
            moveAction.duration = skill.skillConfig.CastTime;
            moveAction.isComplete = false;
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

            // Registration comes last here, so the bullet is already buffed when the
            // BulletComponent commits.
            bulletComponent.addBullet(bulletEntity);
            bulletComponent.commit();
        }

        public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {

        }

        private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {

        }
    }
}
