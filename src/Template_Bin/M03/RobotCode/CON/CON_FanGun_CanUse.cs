/*
 * Precondition that passes when the player has a fan gun, it reports CanUse, and the role status
 * allows casting skills; the null check short-circuits before CanUse.
 */
using UnityEngine;
public class CON_FanGun_CanUse : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();
        var attrLocalComponent = workingData.player.GetComponent<CurrentAttributeComponent>();
        var attrComponent = workingData.player.GetComponent<AttributeComponent>();
        var statusComponent = workingData.player.GetComponent<RoleStatusComponent>();
        var weapon = workingData.player.GetComponent<WeaponComponent>().GetFanGun();
        return weapon != null && weapon.CanUse() && statusComponent.isCanCastSkill();
    }
}
