/*
 * Precondition that passes when the closest battle entity is inside the safe area and within the
 * bomb's AI search range of the player.
 */
using UnityEngine;
public class CON_EnemyNearBy_Bomb : CON_Base
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();
        BaseEntity entity = workingData.battleData.entityComponent.GetClosestBattleEntity(workingData.player, int.MaxValue);
        // result starts true and each failed check clears it, so the later steps run only while it
        // is still true.
        bool result = true;
        if (entity == null || !workingData.battleData.entityComponent.isInSafeArea(entity.GetComponent<MoveComponent>().pos)) result = false;
        if (result)
        {
            var weaponComponent = workingData.player.GetComponent<WeaponComponent>();
            var p_1 = entity.GetComponent<MoveComponent>().pos;
            var p_2 =  workingData.player.GetComponent<MoveComponent>().pos;
            var weapon = weaponComponent.GetBomb();
            // A player holding no bomb fails here, because there is no weapon whose search range
            // could be looked up.
            if (weapon == null) result = false;
            else
            {
                float range = GetAIWeaponSearchRange(workingData.player.aIConfig,weapon);
                // Compared squared: range 12 against offsets of 9 and 12 gives 81 + 144 = 225 >
                // 144, so the check fails.
                result = Vector3.SqrMagnitude(p_1 - p_2) <= range * range;
            }
        }
        return result;
    }
}
