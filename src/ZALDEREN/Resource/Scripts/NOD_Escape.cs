/*
 * Action leaf that flees toward a random point in the safe area. On entry it records the closest
 * battle entity as target. It tries random points between minRadius minus 5 and radius around the
 * safe-area center until NavMesh returns a complete path, then starts moving if the path has
 * corners. Each tick returns 1 once movement stops or a random 5 to 10 second escape time runs
 * out; otherwise it returns 0. An exit with status 1 clears the path and target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class NOD_Escape : BTActionLeaf
{
	private List<int> EscapeAngle;

	protected bool IsBattleEntity(BaseEntity source, BaseEntity entity, float baseRange)
	{
		return entity is BattleEntity;
	}

	public NOD_Escape(string name) : base(name)
	{
		List<int> list = new List<int>();
		list.Add(0);
		list.Add(30);
		list.Add(-30);
		list.Add(60);
		list.Add(-60);
		list.Add(90);
		list.Add(-90);
		this.EscapeAngle = list;
	}

	protected override void onEnter(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		aiworkingdata.target = aiworkingdata.battleData.entityComponent.GetClosestBattleEntity(aiworkingdata.player, int.MaxValue);
		MoveComponent moveComponent = aiworkingdata.player.GetComponent<MoveComponent>();
		Vector3 escapePoint = Vector3.zero;
		// If all 20 tries fail, the last computed path stays in place and is still followed when
		// it has corners.
		for (int i = 0; i < 20; i++)
		{
			escapePoint = Utils.GetRandomPointInRange(aiworkingdata.battleData.entityComponent.safeAreaEntity.GetComponent<MoveComponent>().pos, aiworkingdata.battleData.entityComponent.safeAreaEntity.minRadius - 5f, aiworkingdata.battleData.entityComponent.safeAreaEntity.radius);
			NavMesh.CalculatePath(moveComponent.pos, escapePoint, -1, moveComponent.path);
			if (moveComponent.path.status == NavMeshPathStatus.PathComplete)
			{
				break;
			}
		}
		if (moveComponent.path.corners.Length > 0)
		{
			moveComponent.nextPathIndex = 0;
			moveComponent.commit();
			RoleStatusComponent roleStatus = aiworkingdata.player.GetComponent<RoleStatusComponent>();
			roleStatus.isMove = 1;
			roleStatus.commit();
		}
		aiworkingdata.escapeTime = Utils.CountRoundRandom(5f, 10f);
	}

	protected override int onExecute(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		// isMove back at 0 means movement has stopped, so the escape ends early.
		if (aiworkingdata.player.GetComponent<RoleStatusComponent>().isMove == 0)
		{
			return 1;
		}
		aiworkingdata.escapeTime -= Time.deltaTime;
		aiworkingdata.SearchCd -= Time.deltaTime;
		aiworkingdata.skillTime -= Time.deltaTime;
		aiworkingdata.skillTime = 0f;
		aiworkingdata.attackingTime -= Time.deltaTime;
		aiworkingdata.attackingTime = 0f;
		if (aiworkingdata.escapeTime < 0f)
		{
			return 1;
		}
		return 0;
	}

	protected override void onExit(BTWorkData wData, int runningStatus)
	{
		// Only a status-1 exit clears the path and target; any other exit leaves them as they are.
		if (runningStatus != 1)
		{
			return;
		}
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		MoveComponent moveComponent = aiworkingdata.player.GetComponent<MoveComponent>();
		moveComponent.nextPathIndex = 0;
		moveComponent.path.ClearCorners();
		aiworkingdata.target = null;
	}
}
