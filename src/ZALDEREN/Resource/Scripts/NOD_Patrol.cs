/*
 * Action leaf that walks the AI to a nearby point. Outside the safe area it heads for the first
 * other player found inside it. Inside, it tries shuffled angles around its facing for a point 8
 * to 15 units away that stays in the safe area. The NavMesh path is computed once, on entry. Each
 * tick returns 1 when movement stops or a 3 to 4 second patrol time expires. A status-1 exit
 * clears the path and, when MustFightCount is below enemyCount, sets a random waitTime of up to
 * PatrolWaitTime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class NOD_Patrol : BTActionLeaf
{
	private List<int> PatrolAngle;

	/// <summary>
	/// Angles in degrees around the forward direction, covering -150 to 180 in 30 degree steps.
	/// </summary>
	public NOD_Patrol(string name) : base(name)
	{
		List<int> list = new List<int>();
		list.Add(0);
		list.Add(30);
		list.Add(-30);
		list.Add(60);
		list.Add(-60);
		list.Add(90);
		list.Add(-90);
		list.Add(120);
		list.Add(-120);
		list.Add(150);
		list.Add(-150);
		list.Add(180);
		this.PatrolAngle = list;
	}

	protected override void onEnter(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		MoveComponent moveComponent = aiworkingdata.player.GetComponent<MoveComponent>();
		Vector3 targetPos = Vector3.zero;
		// If no other player is inside the safe area, targetPos stays at Vector3.zero and the path
		// is computed toward the world origin.
		if (!aiworkingdata.battleData.entityComponent.isInSafeArea(moveComponent.pos))
		{
			for (int i = 0; i < aiworkingdata.battleData.entityComponent.players.Count; i++)
			{
				BattleEntity battleEntity = aiworkingdata.battleData.entityComponent.players[i];
				if (battleEntity != aiworkingdata.player && aiworkingdata.battleData.entityComponent.isInSafeArea(battleEntity.GetComponent<MoveComponent>().pos))
				{
					targetPos = battleEntity.GetComponent<MoveComponent>().pos;
					break;
				}
			}
		}
		else
		{
			Utils.randomList<int>(this.PatrolAngle);
			for (int j = 0; j < this.PatrolAngle.Count; j++)
			{
				// Rotating forward about the up axis keeps the direction horizontal; e.g. 90
				// degrees turns it to the entity's right.
				Vector3 dir = Quaternion.AngleAxis(this.PatrolAngle[j], Vector3.up) * moveComponent.forward;
				targetPos = moveComponent.pos + dir * Utils.CountRoundRandom(8f, 15f);
				// If no angle lands inside the safe area, the last point tried is used anyway.
				if (aiworkingdata.battleData.entityComponent.isInSafeArea(targetPos))
				{
					break;
				}
			}
		}
		NavMesh.CalculatePath(moveComponent.pos, targetPos, -1, moveComponent.path);
		if (moveComponent.path.corners.Length > 0)
		{
			moveComponent.nextPathIndex = 0;
			moveComponent.commit();
			RoleStatusComponent roleStatus = aiworkingdata.player.GetComponent<RoleStatusComponent>();
			roleStatus.isMove = 1;
			roleStatus.commit();
		}
		aiworkingdata.patrolTime = Utils.CountRoundRandom(3f, 4f);
	}

	protected override int onExecute(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		if (aiworkingdata.player.GetComponent<RoleStatusComponent>().isMove == 0)
		{
			return 1;
		}
		aiworkingdata.SearchCd -= Time.deltaTime;
		aiworkingdata.patrolTime -= Time.deltaTime;
		aiworkingdata.skillTime -= Time.deltaTime;
		aiworkingdata.skillTime = 0f;
		aiworkingdata.attackingTime -= Time.deltaTime;
		aiworkingdata.attackingTime = 0f;
		if (aiworkingdata.patrolTime <= 0f)
		{
			return 1;
		}
		return 0;
	}

	protected override void onExit(BTWorkData wData, int runningStatus)
	{
		if (runningStatus != 1)
		{
			return;
		}
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		MoveComponent moveComponent = aiworkingdata.player.GetComponent<MoveComponent>();
		moveComponent.path.ClearCorners();
		moveComponent.nextPathIndex = 0;
		// waitTime is set only for AIs whose MustFightCount is below enemyCount; otherwise the
		// previous waitTime stays.
		if (aiworkingdata.player.aIConfig.MustFightCount < aiworkingdata.battleData.mapInfo.enemyCount)
		{
			aiworkingdata.waitTime = Utils.CountRoundRandom(0f, (float)aiworkingdata.player.aIConfig.PatrolWaitTime);
		}
	}
}
