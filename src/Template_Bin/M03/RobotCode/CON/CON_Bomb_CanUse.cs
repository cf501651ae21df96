/*
 * Behavior-tree precondition that passes only when the player holds a bomb, that bomb reports
 * CanUse, and the role status allows casting skills.
 */
using UnityEngine;
public class CON_Bomb_CanUse : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();
        var attrLocalComponent = workingData.player.GetComponent<CurrentAttributeComponent>();
        var attrComponent = workingData.player.GetComponent<AttributeComponent>();
        var statusComponent = workingData.player.GetComponent<RoleStatusComponent>();
        var bomb = workingData.player.GetComponent<WeaponComponent>().GetBomb();
        // The null check runs first, so a player with no bomb fails before CanUse is ever called.
        return bomb != null && bomb.CanUse() && statusComponent.isCanCastSkill();
    }
}
