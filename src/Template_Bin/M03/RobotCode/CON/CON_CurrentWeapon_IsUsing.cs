/*
 * Precondition that passes while the player's current weapon has a non-null currentSkill.
 */
using UnityEngine;
public class CON_CurrentWeapon_IsUsing : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();             
        return workingData.player.GetComponent<WeaponComponent>().CurrentWeapon.currentSkill != null;
    }
}
