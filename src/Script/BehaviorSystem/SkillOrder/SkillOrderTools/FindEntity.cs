using System;
using System.Collections.Generic;
using UnityEngine;
public class FindEntity
{
	private static int[] angles = new int[]
	{
		-5,
		5,
		0
	};

	private static FrontSectorInfo frontSectorInfo = new FrontSectorInfo();

	private static FrontSectorInfo selfFrontSectorInfo = new FrontSectorInfo();

	private static FrontSectorInfo nowFrontSectorInfo = new FrontSectorInfo();

	private static FrontSectorInfo lastFrontSectorInfo = new FrontSectorInfo();

	public static void FindEntitys(BattleData battleData, BaseEntity source, SkillInfo skill, int hitIndex)
	{
		SearchConfig searchConfigById = skill.GetSearchConfigById(skill.skillConfig.SearchRule);
		if (searchConfigById == null)
		{
			return;
		}
		MoveComponent component = source.GetComponent<MoveComponent>();
		List<BaseEntity> collection = new List<BaseEntity>();
		FindRangeType type = searchConfigById.Type;
		if (type != FindRangeType.FrontSector)
		{
			if (type != FindRangeType.MultistageFrontSector)
			{
				if (type == FindRangeType.FowradRay)
				{
					skill.skillTarget.Clear();
					skill.skillTarget.AddRange(FindEntity.FindRayEntity(battleData, source, skill));
					if (skill.skillTarget.Count == 0)
					{
						collection = FindEntity.FindSelfRangeEntity(battleData, source, skill);
						for (int i = 0; i < collection.Count; i++)
						{
							if (CampComponent.IsHostile(source, collection[i]))
							{
								skill.skillTarget.Add(collection[i]);
								break;
							}
						}
					}
				}
			}
			else
			{
				skill.skillTarget.Clear();
				skill.skillTarget.AddRange(FindEntity.FindMultistageFrontSector(battleData, source, skill, hitIndex));
				collection = FindEntity.FindSelfRangeEntity(battleData, source, skill);
				FindEntity.addListToList(skill.skillTarget, collection);
				FrontSectorInfo[] infos = new FrontSectorInfo[]
				{
					FindEntity.nowFrontSectorInfo,
					FindEntity.lastFrontSectorInfo,
					FindEntity.selfFrontSectorInfo
				};
				component.ShowRange(infos);
				component.commit();
			}
		}
		else
		{
			skill.skillTarget.Clear();
			skill.skillTarget.AddRange(FindEntity.FindFrontSectorEntity(battleData, source, skill));
			collection = FindEntity.FindSelfRangeEntity(battleData, source, skill);
			FindEntity.addListToList(skill.skillTarget, collection);
			FrontSectorInfo[] infos2 = new FrontSectorInfo[]
			{
				FindEntity.frontSectorInfo,
				FindEntity.selfFrontSectorInfo
			};
			component.ShowRange(infos2);
			component.commit();
		}
	}

	private static void removeAll(List<BaseEntity> skillTarget, BaseEntity source)
	{
		for (int i = skillTarget.Count - 1; i >= 0; i--)
		{
			if (skillTarget[i] == source)
			{
				skillTarget.RemoveAt(i);
			}
		}
	}

	private static void addListToList(List<BaseEntity> soruce, List<BaseEntity> add)
	{
		int count = add.Count;
		for (int i = 0; i < count; i++)
		{
			BaseEntity baseEntity = add[i];
			bool flag = false;
			for (int j = 0; j < soruce.Count; j++)
			{
				if (baseEntity == soruce[j])
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				soruce.Add(baseEntity);
			}
		}
	}

	private static List<BaseEntity> FindRayEntity(BattleData battleData, BaseEntity source, SkillInfo skill)
	{
		MoveComponent component = source.GetComponent<MoveComponent>();
		WeaponComponent component2 = source.GetComponent<WeaponComponent>();
		AttributeComponent component3 = source.GetComponent<AttributeComponent>();
		SearchConfig searchConfigById = skill.GetSearchConfigById(skill.skillConfig.SearchRule);
		skill.targetPoint = component.pos + component.forward * component3.GetSKillRange(component2.CurrentWeapon.itemInfo.config.WeaponType, searchConfigById.GetRange(skill.level));
		List<BaseEntity> result = new List<BaseEntity>();
		for (int i = 0; i < FindEntity.angles.Length; i++)
		{
			Vector3 direction = Quaternion.AngleAxis((float)FindEntity.angles[i], Vector3.up) * component.forward;
			RaycastHit[] array = Physics.RaycastAll(component.pos, direction, component3.GetSKillRange(component2.CurrentWeapon.itemInfo.config.WeaponType, searchConfigById.GetRange(skill.level)));
			Array.Sort(array, (RaycastHit a, RaycastHit b) => a.distance.CompareTo(b.distance));
			bool flag = false;
			for (int j = 0; j < array.Length; j++)
			{
				RaycastHit raycastHit = array[j];
				if (raycastHit.collider.gameObject.layer != LayerMask.NameToLayer("Player"))
				{
					if (raycastHit.collider.gameObject.layer == LayerMask.NameToLayer("Chest"))
					{
						BoxItemMediator component4 = raycastHit.collider.GetComponent<BoxItemMediator>();
						if (component4 != null)
						{
							result.Add(component4.boxEntity);
							skill.targetPoint = raycastHit.point;
							flag = true;
							break;
						}
					}
				}
				else
				{
					RoleItemMediator component5 = raycastHit.collider.GetComponent<RoleItemMediator>();
					if (!(component5 == null) && component5.roleEntity != source && CampComponent.IsHostile(source, component5.roleEntity))
					{
						result.Add(component5.roleEntity);
						skill.targetPoint = raycastHit.point;
						flag = true;
						break;
					}
				}
			}
			if (flag)
			{
				break;
			}
		}
		return result;
	}

	private static List<BaseEntity> FindFrontSectorEntity(BattleData battleData, BaseEntity source, SkillInfo skill)
	{
		BattleEntityComponent component = source.GetComponent<BattleEntityComponent>();
		MoveComponent component2 = source.GetComponent<MoveComponent>();
		AttributeComponent component3 = source.GetComponent<AttributeComponent>();
		WeaponComponent component4 = source.GetComponent<WeaponComponent>();
		SearchConfig searchConfigById = skill.GetSearchConfigById(skill.skillConfig.SearchRule);
		FindEntity.frontSectorInfo.SetData(component2.pos, component3.GetSKillRange(component4.CurrentWeapon.itemInfo.config.WeaponType, searchConfigById.GetRange(skill.level)), component2.forward, searchConfigById.GetAngle(skill.level));
		return component.GetRangeEntity(new Func<Vector3, float, bool>(FindEntity.frontSectorInfo.IsInRange), 3);
	}

	private static List<BaseEntity> FindSelfRangeEntity(BattleData battleData, BaseEntity source, SkillInfo skill)
	{
		BattleEntityComponent component = source.GetComponent<BattleEntityComponent>();
		MoveComponent component2 = source.GetComponent<MoveComponent>();
		FindEntity.selfFrontSectorInfo.SetData(component2.pos, 0.5f, component2.forward, 360f);
		return component.GetRangeEntity(new Func<Vector3, float, bool>(FindEntity.selfFrontSectorInfo.IsInRange), 3);
	}

	private static List<BaseEntity> FindMultistageFrontSector(BattleData battleData, BaseEntity source, SkillInfo skill, int hitIndex)
	{
		BattleEntityComponent component = source.GetComponent<BattleEntityComponent>();
		MoveComponent component2 = source.GetComponent<MoveComponent>();
		AttributeComponent component3 = source.GetComponent<AttributeComponent>();
		WeaponComponent component4 = source.GetComponent<WeaponComponent>();
		SearchConfig searchConfigById = skill.GetSearchConfigById(skill.skillConfig.SearchRule);
		float num = component3.GetSKillRange(component4.CurrentWeapon.itemInfo.config.WeaponType, searchConfigById.GetRange(skill.level)) * (float)(hitIndex + 1);
		FindEntity.nowFrontSectorInfo.SetData(component2.pos, num, component2.forward, searchConfigById.GetAngle(skill.level));
		return component.GetRangeEntity(new Func<Vector3, float, bool>(FindEntity.nowFrontSectorInfo.IsInRange), 3);
	}
}
