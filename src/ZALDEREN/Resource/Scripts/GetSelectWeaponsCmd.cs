/*
 * Offers a battle entity up to three weapon choices. It stores them for an entity with no aIConfig
 * to choose from, or applies one at random through AddWeaponCmd for an entity that has an
 * aIConfig. Candidates are item configs with positive Weight whose weapon type slot is empty or
 * already holds that same item. Each candidate is weighted by its config Weight plus the entity's
 * per-type rate. One owned weapon is picked, then one bomb or auxiliary item, then weighted draws
 * fill the rest. Each pick is removed from the shared candidate list so it cannot repeat.
 */
using LitJson;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetSelectWeaponsCmd : MsgCmd
{
	public GetSelectWeaponsCmd(GameApp _app) : base(_app)
	{
	}

	/// <summary>
	/// args must hold the BattleEntity first and the BattleData second. The promise resolves with
	/// null on every path, and with no choices nothing is stored or added.
	/// </summary>
	public override IPromise<object> Send(params object[] args)
	{
		Promise<object> promise = new Promise<object>();
		BattleEntity battleEntity = args[0] as BattleEntity;
		BattleData battleData = args[1] as BattleData;
		List<SelectWeaponInfo> list = new List<SelectWeaponInfo>();
		WeaponComponent weaponComponent = battleEntity.GetComponent<WeaponComponent>();
		list = this.GetSelectWeapons(battleData, battleEntity);
		if (list.Count <= 0)
		{
			promise.Resolve(null);
			return promise;
		}
		if (list.Count > 0)
		{
			// Entities with no aIConfig get the choices stored on WeaponComponent and committed;
			// the others pick one uniformly from the choices, with no weighting.
			if (battleEntity.aIConfig == null)
			{
				weaponComponent.setSelectWeapons(list);
				weaponComponent.commit();
			}
			else
			{
				AddWeaponCmd addWeaponCmd = new AddWeaponCmd(base.app);
				int id = Utils.GetRandomInList<SelectWeaponInfo>(list).weapenConfig.ID;
				addWeaponCmd.Send(new object[]
				{
					battleEntity,
					id
				});
			}
		}
		promise.Resolve(null);
		return promise;
	}

	private List<SelectWeaponInfo> GetSelectWeapons(BattleData battleData, BattleEntity battleEntity)
	{
		List<SelectWeaponInfo> result = new List<SelectWeaponInfo>();
		List<SelectWeaponInfo> all = this.CreateAllWeapons(battleEntity);
		this.GetUnLockWeapon(battleEntity, result, all);
		this.GetBombOrAuxiliary(battleEntity, result, all);
		if (all.Count > 0)
		{
			// Tops the picks up to three in total; e.g. after two fixed picks it draws one more by
			// weight, and with three or more the count is zero or less, so nothing is drawn.
			result.AddRange(this.GetSelectWeapons(all, 3 - result.Count));
		}
		return result;
	}

	private List<SelectWeaponInfo> CreateAllWeapons(BattleEntity battleEntity)
	{
		List<SelectWeaponInfo> list = new List<SelectWeaponInfo>();
		WeaponComponent weaponComponent = battleEntity.GetComponent<WeaponComponent>();
		foreach (ItemConfig itemConfig in base.app.configData.itemConfig.Values)
		{
			if (itemConfig.Weight > 0)
			{
				WeaponInfo weaponByType = weaponComponent.GetWeaponByType(itemConfig.WeaponType);
				// Keeps a config only when the entity has no weapon of that type or already holds
				// this exact item, so a different item of an occupied type is never offered.
				if (weaponByType == null || weaponByType.itemInfo.config.ID == itemConfig.ID)
				{
					list.Add(new SelectWeaponInfo(itemConfig, this.GetWeight(itemConfig, battleEntity)));
				}
			}
		}
		return list;
	}

	private int GetWeight(ItemConfig weaponConfig, BattleEntity battleEntity)
	{
		AttributeComponent attributeComponent = battleEntity.GetComponent<AttributeComponent>();
		// e.g. config Weight 50 and a per-type rate of 12.7 give 62, because the cast to int drops
		// the fraction.
		return weaponConfig.Weight + (int)attributeComponent.attributeByWeapon[weaponConfig.WeaponType].rate.value;
	}

	private void GetFirstWeapon(BattleEntity battleEntity, List<SelectWeaponInfo> list, List<SelectWeaponInfo> all)
	{
		List<SelectWeaponInfo> list2 = new List<SelectWeaponInfo>();
		AttributeComponent attributeComponent = battleEntity.GetComponent<AttributeComponent>();
		foreach (object obj in Enum.GetValues(typeof(WeaponType)))
		{
			WeaponType weaponType = (WeaponType)obj;
			if (attributeComponent.attributeByWeapon[weaponType].first.value > 0f)
			{
				list2.Add(all.Find((SelectWeaponInfo s) => s.weapenConfig.WeaponType == weaponType));
			}
		}
		if (list2.Count > 0)
		{
			SelectWeaponInfo randomInList = Utils.GetRandomInList<SelectWeaponInfo>(list2);
			list.Add(randomInList);
			all.Remove(randomInList);
		}
	}

	private void GetUnLockWeapon(BattleEntity battleEntity, List<SelectWeaponInfo> list, List<SelectWeaponInfo> all)
	{
		WeaponComponent weaponComponent = battleEntity.GetComponent<WeaponComponent>();
		List<WeaponInfo> weaponInfos = weaponComponent.weaponInfos;
		List<SelectWeaponInfo> list2 = new List<SelectWeaponInfo>();
		for (int i = 0; i < weaponInfos.Count; i++)
		{
			SelectWeaponInfo selectWeaponInfo = all.Find((SelectWeaponInfo w) => w.weapenConfig.ID == weaponInfos[i].itemInfo.config.ID);
			// Only owned weapons still among the candidates and with a WeaponType value from 2 to
			// 13 inclusive qualify for the owned-weapon pick.
			if (selectWeaponInfo != null && (int)weaponInfos[i].itemInfo.config.WeaponType >= 2 && (int)weaponInfos[i].itemInfo.config.WeaponType <= 13)
			{
				list2.Add(selectWeaponInfo);
			}
		}
		SelectWeaponInfo randomInList = Utils.GetRandomInList<SelectWeaponInfo>(list2);
		list.Add(randomInList);
		all.Remove(randomInList);
	}

	private void GetBombOrAuxiliary(BattleEntity battleEntity, List<SelectWeaponInfo> list, List<SelectWeaponInfo> all)
	{
		battleEntity.GetComponent<WeaponComponent>();
		List<SelectWeaponInfo> list2 = new List<SelectWeaponInfo>();
		for (int i = 0; i < all.Count; i++)
		{
			SelectWeaponInfo selectWeaponInfo = all[i];
			if (selectWeaponInfo != null && (this.isBomb(selectWeaponInfo.weapenConfig.WeaponType) || this.isAuxiliary(selectWeaponInfo.weapenConfig.WeaponType)))
			{
				list2.Add(selectWeaponInfo);
			}
		}
		SelectWeaponInfo randomInList = Utils.GetRandomInList<SelectWeaponInfo>(list2);
		list.Add(randomInList);
		all.Remove(randomInList);
	}

	public bool isBomb(WeaponType weaponType)
	{
		// Relies on enum order: every WeaponType from Grenade to FlashBomb inclusive counts as a
		// bomb.
		return weaponType >= WeaponType.Grenade && weaponType <= WeaponType.FlashBomb;
	}

	public bool isAuxiliary(WeaponType weaponType)
	{
		// MediPack, plus every WeaponType from Ladder to Cover inclusive, counts as auxiliary.
		return weaponType == WeaponType.MediPack || (weaponType >= WeaponType.Ladder && weaponType <= WeaponType.Cover);
	}

	private List<SelectWeaponInfo> GetSelectWeapons(List<SelectWeaponInfo> all, int count)
	{
		List<SelectWeaponInfo> list = new List<SelectWeaponInfo>();
		for (int i = 0; i < count; i++)
		{
			// Each draw removes its pick from all, so later draws in the loop cannot return it
			// again.
			SelectWeaponInfo itemByWeight = Utils.GetItemByWeight<SelectWeaponInfo>(all);
			all.Remove(itemByWeight);
			list.Add(itemByWeight);
		}
		return list;
	}
}
