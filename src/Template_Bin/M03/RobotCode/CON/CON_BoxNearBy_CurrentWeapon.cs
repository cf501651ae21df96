/*
 * Precondition that passes when the closest box lies inside the safe area and within the current
 * weapon's AI search range of the player.
 */
using UnityEngine;
public class CON_BoxNearBy_CurrentWeapon : CON_Base
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();        
        BaseEntity entity = workingData.battleData.entityComponent.GetClosestBox(workingData.player,int.MaxValue);        
        if (entity == null || !workingData.battleData.entityComponent.isInSafeArea(entity.GetComponent<MoveComponent>().pos)) return false;
        var weaponComponent = workingData.player.GetComponent<WeaponComponent>();
        var p_1 = entity.GetComponent<MoveComponent>().pos;
        var p_2 = workingData.player.GetComponent<MoveComponent>().pos;
        float range = GetAIWeaponSearchRange(workingData.player.aIConfig,weaponComponent.CurrentWeapon);        
        // Squared distances avoid a square root: with range 10, a box 6 across and 8 forward gives
        // 100 <= 100, so the check passes.
        return Vector3.SqrMagnitude(p_1 - p_2) <= range * range;
    }

}
