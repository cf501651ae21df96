/*
 * Hit-reaction effect: both hooks check ValidTarget and then share ExecuteToTarget.
 * ExecuteToTarget plays a hit visual when the source is a BattleEntity. A BattleEntity target then
 * gets a hit action, and a BoxEntity target switches to the Hited motion and the box_hit sound.
 */
using Newtonsoft.Json;
using UnityEngine;

public class Action_Effect_601 : BaseEffect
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

    void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (source is BattleEntity)
        {
            BattleEntity battleEntity = source as BattleEntity;

            
            MoveComponent moveComponent = target.GetComponent<MoveComponent>();
            // GetFinalValue with base 0 at level 1 yields BaseValue for BASE_VALUE (for example
            // 0.3) but 0 for BASE_PERCENT, and the hit action below uses the same number as its
            // duration. The visual sits half a unit above the target's position.
            battleEntity.PlayerPosFx("Battle/Prefabs/SpecialEffects/21_shouji", moveComponent.forward, moveComponent.pos + Vector3.up*0.5f, GetFinalValue(0, effect, 1));
            battleEntity.commit();
        }
        if (target is BattleEntity)
        {
            // Skipped when the target's RoleStatusComponent reports that it cannot be hit.
            if (target.GetComponent<RoleStatusComponent>().isCanHited())
            {
                var action = new HeroHitedAction(target);
                action.duration = GetFinalValue(0, effect, 1);
                (target as BattleEntity).AddAction(action);
            }
        }
        else if(target is BoxEntity)
        {
            var enityMotionComponent = target.GetComponent<MotionComponent>();
            enityMotionComponent.motion = MotionState.Hited;
            enityMotionComponent.commit();

            var soundComponent = target.GetComponent<SoundComponent>();
            soundComponent.soundId = "box_hit";
            soundComponent.commit();
        }
    }
}
