/*
 * Interrupts a target when triggered by a skill or a buff: its current action is cleared if it is
 * a BattleEntity whose status allows interruption. There is no RemoveBuff, so nothing is undone.
 */
using UnityEngine;

public class Modifier_Effect_104 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        
        ExecuteToTarget(source,target,skill,effect);
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        ExecuteToTarget(source,target,skill,effect);
    }

    void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        // The type test runs first and && short-circuits, so a RoleStatusComponent is only read on
        // BattleEntity targets. When isCanInterrupt returns false, the action is left running.
        if (target is BattleEntity && target.GetComponent<RoleStatusComponent>().isCanInterrupt())
        {
            target.CleanAction();
        }
    }
}
