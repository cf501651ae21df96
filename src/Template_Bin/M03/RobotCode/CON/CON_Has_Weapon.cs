/*
 * Precondition that simply returns the weapon component's HasWeapon result for the controlled
 * player.
 */
using UnityEngine;
public class CON_Has_Weapon : CON_Base
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();             
        return workingData.player.GetComponent<WeaponComponent>().HasWeapon();
    }
}
