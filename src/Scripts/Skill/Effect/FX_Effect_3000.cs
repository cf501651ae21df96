/*
 * Plays a configured effect for a skill. Sound-type (SFX) configs skip ValidTarget and queue a
 * sound; all other types require ValidTarget and spawn a visual that is positioned and moved
 * later. Fx entities come from FxEntityPool and are registered on the source's FxComponent. Their
 * remaining setup runs inside an InterruptDelayAction that fires after the config's StartTime.
 */
using UnityEngine;
namespace Skill.Effect
{
    public class FX_Effect_3000 : BaseEffect
    {

        public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            // The sound check comes first, so a sound plays even when the target would fail
            // ValidTarget.
            if (skill.GetFxConfig(effect.Fx).Type != FXType.SFX && !ValidTarget(source, target, effect))
                return;
            ExecuteToTarget(source, target, skill, effect);
        }

        public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            if (skill.GetFxConfig(effect.Fx).Type != FXType.SFX && !ValidTarget(source, target, effect))
                return;
            ExecuteToTarget(source, target, skill, effect);
        }

        private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            FxConfig fxConfig = skill.GetFxConfig(effect.Fx);
            FxEntity fxEntity = FxEntityPool.Get();
            fxEntity.source = source;
            fxEntity.target = target;
            fxEntity.skill = skill;
            fxEntity.config = fxConfig;
            fxEntity.lifeTime = fxConfig.Duration;

            if (fxConfig.Type == FXType.SFX)
            {
                //针对播放的，需要计时才能停止的,比如声音题
                source.GetComponent<FxComponent>().addSFx(fxEntity);
                source.GetComponent<FxComponent>().commit();

                // When the delay ends, the sound entry is removed from the FxComponent and
                // returned to the pool. Only then is the sound id written to the source's
                // SoundComponent, so the fx entity never plays the sound itself.
                fxEntity.AddAction(new InterruptDelayAction(fxConfig.StartTime, delegate () {
                    source.GetComponent<FxComponent>().removeSFx(fxEntity);
                    source.GetComponent<FxComponent>().commit();
                    FxEntityPool.Release(fxEntity);

                    SoundComponent soundComponent = source.GetComponent<SoundComponent>();
                    soundComponent.soundId = fxConfig.Path;
                    soundComponent.commit();
                }));
            }
            else
            {
                source.GetComponent<FxComponent>().addFx(fxEntity);
                source.GetComponent<FxComponent>().commit();

                fxEntity.AddAction(new InterruptDelayAction(fxConfig.StartTime, delegate () {

                    // Position and movement are computed when the delay ends, so they follow where
                    // the source stands when the effect starts, not where it stood at cast.
                    MoveComponent moveComponent = source.GetComponent<MoveComponent>();
                    HeroModelComponent heroModelComponent = source.GetComponent<HeroModelComponent>();

                    MoveComponent fxMoveComponent = fxEntity.GetComponent<MoveComponent>();
                    fxMoveComponent.pos = GetTargetPos(skill, fxConfig, moveComponent, heroModelComponent);

                    fxMoveComponent.forward = moveComponent.forward;
                    fxMoveComponent.commit();

                    InterruptAction resultAction = CreateMoveAction(source, skill, fxConfig, moveComponent, fxEntity);

                    fxEntity.AddAction(resultAction);
                }));
            }
        }
    }
}
