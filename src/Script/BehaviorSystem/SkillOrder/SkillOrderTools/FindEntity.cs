/*
 * Finds targets for skill hits. FindEntitys reads the skill's search config and refills
 * skill.skillTarget according to its Type. FrontSector and MultistageFrontSector use a sector in
 * front of the caster merged with a small circle around it, and FowradRay uses rays. Other types,
 * or a missing config, leave skillTarget as it was. The shapes live in static FrontSectorInfo
 * fields that every call overwrites and that are then passed to the caster's
 * MoveComponent.ShowRange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class FindEntity
{
	/// <summary>
	/// Ray offsets are in degrees and are tried in this order, so the -5 ray wins over the centre
	/// one.
	/// </summary>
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
		MoveComponent moveComponent = source.GetComponent<MoveComponent>();
		List<BaseEntity> collection = new List<BaseEntity>();
		FindRangeType type = searchConfigById.Type;
		// The nested checks send FrontSector to the final else, MultistageFrontSector to the inner
		// else and FowradRay to the innermost branch.
		if (type != FindRangeType.FrontSector)
		{
			if (type != FindRangeType.MultistageFrontSector)
			{
				if (type == FindRangeType.FowradRay)
				{
					// Fallback when no ray connects: only the first hostile entity found in the
					// self circle is taken.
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
				// Sector hits come first. Self-circle entities are then appended without
				// duplicates and without a hostility check here.
				skill.skillTarget.AddRange(FindEntity.FindMultistageFrontSector(battleData, source, skill, hitIndex));
				collection = FindEntity.FindSelfRangeEntity(battleData, source, skill);
				FindEntity.addListToList(skill.skillTarget, collection);
				FrontSectorInfo[] infos = new FrontSectorInfo[]
				{
					FindEntity.nowFrontSectorInfo,
					FindEntity.lastFrontSectorInfo,
					FindEntity.selfFrontSectorInfo
				};
				moveComponent.ShowRange(infos);
				moveComponent.commit();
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
			moveComponent.ShowRange(infos2);
			moveComponent.commit();
		}
	}

	/// <summary>
	/// Removes every occurrence of source. Walking backwards keeps RemoveAt from skipping the
	/// element after a removed one.
	/// </summary>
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

	/// <summary>
	/// Appends each entity of add that is not already in soruce, compared by reference. Because
	/// appended items are checked too, an entity repeated within add is still added only once.
	/// </summary>
	private static void addListToList(List<BaseEntity> soruce, List<BaseEntity> add)
	{
		int count = add.Count;
		for (int i = 0; i < count; i++)
		{
			BaseEntity baseEntity = add[i];
			bool contained = false;
			for (int j = 0; j < soruce.Count; j++)
			{
				if (baseEntity == soruce[j])
				{
					contained = true;
					break;
				}
			}
			if (!contained)
			{
				soruce.Add(baseEntity);
			}
		}
	}

	private static List<BaseEntity> FindRayEntity(BattleData battleData, BaseEntity source, SkillInfo skill)
	{
		MoveComponent moveComponent = source.GetComponent<MoveComponent>();
		WeaponComponent weaponComponent = source.GetComponent<WeaponComponent>();
		AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
		SearchConfig searchConfigById = skill.GetSearchConfigById(skill.skillConfig.SearchRule);
		// The default aim point is the full skill range along forward; a hit moves it to the
		// contact point.
		skill.targetPoint = moveComponent.pos + moveComponent.forward * attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, searchConfigById.GetRange(skill.level));
		List<BaseEntity> result = new List<BaseEntity>();
		for (int i = 0; i < FindEntity.angles.Length; i++)
		{
			Vector3 direction = Quaternion.AngleAxis(FindEntity.angles[i], Vector3.up) * moveComponent.forward;
			RaycastHit[] hits = Physics.RaycastAll(moveComponent.pos, direction, attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, searchConfigById.GetRange(skill.level)));
			// Hits are sorted nearest first so the closest qualifying collider is chosen.
			// Colliders on other layers are skipped rather than blocking the ray.
			Array.Sort(hits, (RaycastHit a, RaycastHit b) => a.distance.CompareTo(b.distance));
			bool found = false;
			for (int j = 0; j < hits.Length; j++)
			{
				RaycastHit raycastHit = hits[j];
				// On the Player layer the hit must be a hostile role other than the caster; on the
				// Chest layer it must be a collider with a BoxItemMediator.
				if (raycastHit.collider.gameObject.layer != LayerMask.NameToLayer("Player"))
				{
					if (raycastHit.collider.gameObject.layer == LayerMask.NameToLayer("Chest"))
					{
						BoxItemMediator boxItem = raycastHit.collider.GetComponent<BoxItemMediator>();
						if (boxItem != null)
						{
							result.Add(boxItem.boxEntity);
							skill.targetPoint = raycastHit.point;
							found = true;
							break;
						}
					}
				}
				else
				{
					RoleItemMediator roleItem = raycastHit.collider.GetComponent<RoleItemMediator>();
					if (roleItem != null && roleItem.roleEntity != source && CampComponent.IsHostile(source, roleItem.roleEntity))
					{
						result.Add(roleItem.roleEntity);
						skill.targetPoint = raycastHit.point;
						found = true;
						break;
					}
				}
			}
			// Stops after the first ray that found something, so at most one entity is returned.
			if (found)
			{
				break;
			}
		}
		return result;
	}

	private static List<BaseEntity> FindFrontSectorEntity(BattleData battleData, BaseEntity source, SkillInfo skill)
	{
		BattleEntityComponent entityComponent = source.GetComponent<BattleEntityComponent>();
		MoveComponent moveComponent = source.GetComponent<MoveComponent>();
		AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
		WeaponComponent weaponComponent = source.GetComponent<WeaponComponent>();
		SearchConfig searchConfigById = skill.GetSearchConfigById(skill.skillConfig.SearchRule);
		// The radius comes from GetSKillRange with the weapon type and the config range at the
		// skill level, facing forward, with the config angle at that level.
		FindEntity.frontSectorInfo.SetData(moveComponent.pos, attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, searchConfigById.GetRange(skill.level)), moveComponent.forward, searchConfigById.GetAngle(skill.level));
		return entityComponent.GetRangeEntity(FindEntity.frontSectorInfo.IsInRange, 3);
	}

	private static List<BaseEntity> FindSelfRangeEntity(BattleData battleData, BaseEntity source, SkillInfo skill)
	{
		BattleEntityComponent entityComponent = source.GetComponent<BattleEntityComponent>();
		MoveComponent moveComponent = source.GetComponent<MoveComponent>();
		// A 0.5 radius, 360 degree circle catches entities touching the caster whatever its
		// facing.
		FindEntity.selfFrontSectorInfo.SetData(moveComponent.pos, 0.5f, moveComponent.forward, 360f);
		return entityComponent.GetRangeEntity(FindEntity.selfFrontSectorInfo.IsInRange, 3);
	}

	private static List<BaseEntity> FindMultistageFrontSector(BattleData battleData, BaseEntity source, SkillInfo skill, int hitIndex)
	{
		BattleEntityComponent entityComponent = source.GetComponent<BattleEntityComponent>();
		MoveComponent moveComponent = source.GetComponent<MoveComponent>();
		AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
		WeaponComponent weaponComponent = source.GetComponent<WeaponComponent>();
		SearchConfig searchConfigById = skill.GetSearchConfigById(skill.skillConfig.SearchRule);
		// Range grows with the hit index: a base of 3 gives 3 on the first hit and 9 on the third.
		float range = attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, searchConfigById.GetRange(skill.level)) * (hitIndex + 1);
		FindEntity.nowFrontSectorInfo.SetData(moveComponent.pos, range, moveComponent.forward, searchConfigById.GetAngle(skill.level));
		return entityComponent.GetRangeEntity(FindEntity.nowFrontSectorInfo.IsInRange, 3);
	}
}
