/*
 * Forced-move effect: for any BattleEntity target that passes ValidTarget, skill or buff use
 * queues a non-interruptible HeroMoveAction lasting the skill's CastTime, with its direction
 * picked from the effect's Param.
 */
using UnityEngine;

public class Move_Effect_202 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {

        execute(source, target, skill, effect);

    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        execute(source, target, skill, effect);

    }

    private void execute(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        // Unlike the knock-back effect, no hit-status check gates the move, so it applies whenever
        // the target passes ValidTarget.
        if (target is BattleEntity)
        {
            MoveComponent sourceMoveComponent = source.GetComponent<MoveComponent>();
            BattleEntity battleEntity = (BattleEntity)target;
            RoleStatusComponent tempTargetStatusComponent = target.GetComponent<RoleStatusComponent>();

            MoveComponent tempTargetMoveComponent = battleEntity.GetComponent<MoveComponent>();
            Vector3 dir = getDirection(sourceMoveComponent,tempTargetMoveComponent,effect);

            // GetFinalValue gets a base of 0, so the amount depends only on the effect config and
            // skill level.
            HeroMoveAction action = new HeroMoveAction(battleEntity,skill, dir, GetFinalValue(0, effect, skill.level));
            action.canInterrupt = false;
            action.duration = skill.skillConfig.CastTime;
            battleEntity.AddAction(action);
        }
    }

    private Vector3 getDirection(MoveComponent moveComponent, MoveComponent tempTargetMoveComponent, EffectConfig effect)
    {
        // Direction codes: 1 from source to target, 2 along the source's facing, 3 perpendicular
        // to the facing toward the target's side; a non-numeric Param throws from int.Parse and
        // any other number from the default case.
        int direction = int.Parse (effect.Param);
        switch (direction)
        {
            case 1:
                return (tempTargetMoveComponent.pos - moveComponent.pos).normalized;
            case 2:
                return moveComponent.forward.normalized;
            case 3:
                // Rotating -90 degrees about up turns the facing to its left in Unity's
                // left-handed axes, e.g. (0,0,1) becomes (-1,0,0); the dot test then flips it when
                // the target lies to the right.
                Vector3 dir = Quaternion.AngleAxis(-90, Vector3.up) * (moveComponent.forward);
                if(Vector3.Dot(dir.normalized,(tempTargetMoveComponent.pos-moveComponent.pos).normalized)>0){
                    return dir.normalized;
                }else{
                    return -dir.normalized;
                }
            default:
                throw new System.Exception("错误的击退方向。");
        }
    }

}
