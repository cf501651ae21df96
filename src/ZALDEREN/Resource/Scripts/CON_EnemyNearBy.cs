using UnityEngine;

/// <summary>
/// True when the closest battle entity stands inside the safe area and within the AI's EscapeRange.
/// It compares squared distances, which avoids a square root.
/// </summary>
public class CON_EnemyNearBy : CON_Base
{
	public override bool IsTrue(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		BaseEntity closestBattleEntity = aiworkingdata.battleData.entityComponent.GetClosestBattleEntity(aiworkingdata.player, int.MaxValue);
		if (closestBattleEntity != null && aiworkingdata.battleData.entityComponent.isInSafeArea(closestBattleEntity.GetComponent<MoveComponent>().pos))
		{
			Vector3 pos = closestBattleEntity.GetComponent<MoveComponent>().pos;
			Vector3 pos2 = aiworkingdata.player.GetComponent<MoveComponent>().pos;
			float escapeRange = aiworkingdata.player.aIConfig.EscapeRange;
			// e.g. EscapeRange 10 gives 100, so an entity 9 units away (81) counts as near.
			float sqrEscapeRange = escapeRange * escapeRange;
			return Vector3.SqrMagnitude(pos - pos2) <= sqrEscapeRange;
		}
		return false;
	}
}
