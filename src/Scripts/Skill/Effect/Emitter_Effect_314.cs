/*
 * Shows a stationary warning sector at the skill's target point for config Time, for skill and
 * buff triggers alike with no ValidTarget check. The sector's length is the search rule's range
 * for the skill level, adjusted by GetSKillRange for the current weapon. Its direction is the
 * caster's facing and its width is the search rule's angle. The warning entity is registered on
 * the caster's WarnComponent and held in place by a KeepPosAction.
 */
using UnityEngine;
namespace Skill.Effect
{
    public class Emitter_Effect_314 : BaseEffect
    {
        public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {

            ExecuteToTarget(source, target, skill, effect);

        }

        public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            ExecuteToTarget(source, target, skill, effect);
        }


        private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            MoveComponent moveComponent = source.GetComponent<MoveComponent>();
            AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
            WeaponComponent weaponComponent = source.GetComponent<WeaponComponent>();

            WarnEntity warnEntity = new WarnEntity(source, skill, effect);
            warnEntity.lifeTime = warnEntity.config.Time;
            FrontSectorInfo indiInfo = new FrontSectorInfo();
            SearchConfig search = skill.GetSearchConfigById(skill.skillConfig.SearchRule);
            indiInfo.SetData(skill.targetPoint, attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, search.GetRange(skill.level)), moveComponent.forward, search.GetAngle(skill.level));//（pos，长度，方向，角度）
            warnEntity.indicateInfo = indiInfo;
            warnEntity.commit();

            //预警不需要走路
            MoveComponent newMoveComponent = warnEntity.GetComponent<MoveComponent>();
            // The warning's own MoveComponent is placed at the same target point and facing as its
            // sector, and the KeepPosAction keeps it there.
            newMoveComponent.forward = moveComponent.forward;
            newMoveComponent.pos = skill.targetPoint;
            newMoveComponent.commit();
            newMoveComponent.commit();

            WarnComponent warnComponent = source.GetComponent<WarnComponent>();
            warnComponent.addWarn(warnEntity);
            warnComponent.commit();

            KeepPosAction moveAction = warnEntity.GetAction<KeepPosAction>();
            moveAction.isComplete = false;
            // Lifetime and hold duration both equal config Time, so the warning never moves while
            // shown.
            moveAction.duration = warnEntity.config.Time;
            warnEntity.AddAction(moveAction);
        }
    }
}
