/*
 * Precondition that passes when a current weapon exists and its CD has counted down to zero or
 * below.
 */
using UnityEngine;
public class CON_CurrentWeapon_NotInCd : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        var weaponComponent = wData.As<AIEntityWorkingData>().player.GetComponent<WeaponComponent>();
        return weaponComponent.CurrentWeapon != null && weaponComponent.CurrentWeapon.CD <= 0;
    }
}
