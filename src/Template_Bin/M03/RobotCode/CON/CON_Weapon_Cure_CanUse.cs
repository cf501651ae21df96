/*
 * Healing precondition that passes when the player holds a usable MediPack weapon, current hp is
 * below maxHpValue, and skills may be cast.
 */
using UnityEngine;
public class CON_Weapon_Cure_CanUse : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();
        var attrLocalComponent = workingData.player.GetComponent<CurrentAttributeComponent>();
        var attrComponent = workingData.player.GetComponent<AttributeComponent>();
        var statusComponent = workingData.player.GetComponent<RoleStatusComponent>();
        var recoveryWeapon = workingData.player.GetComponent<WeaponComponent>().GetWeaponInfoByType(WeaponType.MediPack);
        // At full health, with hp equal to maxHpValue, the pack is not used even when it is ready.
        return recoveryWeapon != null && recoveryWeapon.CanUse() && attrLocalComponent.hp < attrComponent.maxHpValue && statusComponent.isCanCastSkill();
    }
}
