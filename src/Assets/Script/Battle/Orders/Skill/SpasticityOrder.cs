/*
 * A skill order that holds its entity in a stiff casting state. execute raises the spasticity
 * counter, may switch the attack motion, spends ammo unless the skill is a keep skill, and flags
 * the weapon cooldown for update. complete resets spasticity, the casting flag and the motion.
 */
using UnityEngine;

public class SpasticityOrder : SkillOrder
{
    public SpasticityOrder(BattleData battleData, BattleEntity entity)
        :base(battleData, entity)
    {
    }
    public override void execute()
    {
        // The counter is incremented, not set, so repeated executes stack until complete sets it
        // back to zero.
        statusComponent.spasticity++;

        // With MotionState.None configured, the current attack motion is left as it was.
        if (skill.skillConfig.SpasticityMotion != MotionState.None)
        {
            statusComponent.attackMotion = skill.skillConfig.SpasticityMotion;
        }

        if (!skill.IsKeepSkill())
        {
            weaponComponent.UseWeapon(weaponInfo, skill.skillConfig.Ammo);
            weaponComponent.commit();
        }

        weaponInfo.isUpdateCd = true;
    }

    public override void complete()
    {
        statusComponent.spasticity = 0;
        statusComponent.isCasting = false;
        statusComponent.attackMotion = MotionState.None;
    }

    public override void Interrupt()
    {
        base.Interrupt();
    }
}
