/*
 * Precondition that passes when CurrentAttackWeapon equals, under ==, the weapon the player
 * currently has equipped.
 */
using UnityEngine;
public class CON_CurrentAttackWeapon_IsCurrentWeapon : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();
        return workingData.player.GetComponent<WeaponComponent>().CurrentWeapon == workingData.CurrentAttackWeapon;
    }
}
