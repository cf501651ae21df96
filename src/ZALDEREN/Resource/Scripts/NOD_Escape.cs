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
		aiworkingdata.target = aiworkingdata.battleData.entityComponent.GetClosestBattleEntity(aiworkingdata.player, 2147483647f);
		MoveComponent component = aiworkingdata.player.GetComponent<MoveComponent>();
		Vector3 zero = Vector3.zero;
		for (int i = 0; i < 20; i++)
		{
			zero = Utils.GetRandomPointInRange(aiworkingdata.battleData.entityComponent.safeAreaEntity.GetComponent<MoveComponent>().pos, aiworkingdata.battleData.entityComponent.safeAreaEntity.minRadius - (float)5, aiworkingdata.battleData.entityComponent.safeAreaEntity.radius);
			NavMesh.CalculatePath(component.pos, zero, -1, component.path);
			if (component.path.status == NavMeshPathStatus.PathComplete)
			{
				break;
			}
		}
		if (component.path.corners.Length > 0)
		{
			component.nextPathIndex = 0;
			component.commit();
			RoleStatusComponent component2 = aiworkingdata.player.GetComponent<RoleStatusComponent>();
			component2.isMove = 1;
			component2.commit();
		}
		aiworkingdata.escapeTime = Utils.CountRoundRandom(5f, 10f);
	}

	protected override int onExecute(BTWorkData wData)
	{
		AIEntityWorkingData aiworkingdata = wData.As<AIEntityWorkingData>();
		if (aiworkingdata.player.GetComponent<RoleStatusComponent>().isMove == 0)
		{
			return 1;
		}
		aiworkingdata.escapeTime -= Time.deltaTime;
		aiworkingdata.SearchCd -= Time.deltaTime;
		aiworkingdata.skillTime -= Time.deltaTime;
		aiworkingdata.skillTime = (float)0;
		aiworkingdata.attackingTime -= Time.deltaTime;
		aiworkingdata.attackingTime = (float)0;
		if (aiworkingdata.escapeTime < (float)0)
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
		MoveComponent component = aiworkingdata.player.GetComponent<MoveComponent>();
		component.nextPathIndex = 0;
		component.path.ClearCorners();
		aiworkingdata.target = null;
	}
}
