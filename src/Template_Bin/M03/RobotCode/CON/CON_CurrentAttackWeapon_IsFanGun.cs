/*
 * Precondition asking the player's weapon component, via isFangun, whether CurrentAttackWeapon is
 * the fan gun.
 */
using UnityEngine;
public class CON_CurrentAttackWeapon_IsFanGun : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();
        return workingData.player.GetComponent<WeaponComponent>().isFangun(workingData.CurrentAttackWeapon);
    }
}
