/*
 * Stuns the target by raising its stun counter, committing the status and clearing its current
 * action. Removing the buff lowers the counter again.
 */
using UnityEngine;

public class Modifier_Effect_102 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        var roleStateComp = target.GetComponent<RoleStatusComponent>();
        roleStateComp.stun++;
        roleStateComp.commit();
        // Clearing the action after the commit drops whatever the target was doing at the moment
        // the stun lands.
        target.CleanAction();
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        var roleStateComp = target.GetComponent<RoleStatusComponent>();
        roleStateComp.stun++;
        roleStateComp.commit();
        target.CleanAction();
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        var roleStateComp = target.GetComponent<RoleStatusComponent>();
        // The guard keeps stun from going below zero if removals outnumber applications, for
        // example when a skill stun is never paired with a removal.
        if (roleStateComp.stun > 0)
        {
            roleStateComp.stun--;
            roleStateComp.commit();
        }
    }
}
