/*
 * Gives a battle entity an item by ID and resolves the returned promise with null once all the
 * work has run synchronously inside Send. An item whose config reports a passive weapon is
 * unpacked into its listed skills, and each one is leveled up or newly added on SkillComponent.
 * Any other item becomes a new WeaponInfo on WeaponComponent, or reuses an existing one. Skill
 * changes run through showTip, which snapshots attributes first so it can carry any max-HP change
 * over to current HP and show tips to the player.
 */
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AddWeaponCmd : MsgCmd
{
	public AddWeaponCmd(GameApp _app) : base(_app)
	{
	}

	/// <summary>
	/// args[1] must be a boxed int, because the unboxing cast fails for any other type.
	/// </summary>
	public override IPromise<object> Send(params object[] args)
	{
		Promise<object> promise = new Promise<object>();
		BattleEntity battleEntity = args[0] as BattleEntity;
		int weaponId = (int)args[1];
		ItemConfig itemConfig = base.app.configData.itemConfig[weaponId];
		if (itemConfig.IsPassiveWeapon())
		{
			this.addPassiveSkill(battleEntity, itemConfig);
		}
		else
		{
			this.addWeapon(battleEntity, weaponId);
		}
		promise.Resolve(null);
		return promise;
	}

	private void addWeapon(BattleEntity battleEntity, int weaponId)
	{
		WeaponComponent weaponComponent = battleEntity.GetComponent<WeaponComponent>();
		// Reusing an entry with the same item ID stops a repeat pick from adding a second
		// WeaponInfo.
		WeaponInfo weaponInfo = weaponComponent.weaponInfos.Find((WeaponInfo w) => w.itemInfo.config.ID == weaponId);
		if (weaponInfo == null)
		{
			ItemInfo itemInfo = ItemUtils.CreateItem(base.app, weaponId, 1, 0, 0);
			weaponInfo = new WeaponInfo();
			weaponInfo.itemInfo = itemInfo;
			weaponComponent.weaponInfos.Add(weaponInfo);
			AttributeComponent attributeComponent = battleEntity.GetComponent<AttributeComponent>();
			battleEntity.GetComponent<CurrentAttributeComponent>();
			weaponInfo.InitWeapon(attributeComponent);
		}
		weaponInfo.commit();
		weaponComponent.AddWeapon(weaponInfo);
		// Only entities with no aIConfig update skillSelectCount, keyed by the current skill ID as
		// text: the first pick stores 1 and each later pick adds 1.
		if (battleEntity.aIConfig == null)
		{
			BattleData battleData = base.app.Stage.stageData as BattleData;
			string key = weaponInfo.currentSkill.id.ToString();
			if (battleData.skillSelectCount.ContainsKey(key))
			{
				battleData.skillSelectCount[key] = battleData.skillSelectCount[key] + 1;
			}
			else
			{
				battleData.skillSelectCount.Add(key, 1);
			}
		}
		weaponComponent.ChangeWeapon();
	}

	private void addPassiveSkill(BattleEntity battleEntity, ItemConfig weaponConfig)
	{
		SkillComponent skillComponent = battleEntity.GetComponent<SkillComponent>();
		string text = "";
		// Original and OriginalLevels are read with the same index, so OriginalLevels needs at
		// least as many entries as Original.
		for (int i = 0; i < weaponConfig.Original.Count; i++)
		{
			text = weaponConfig.Original[i];
			SkillInfo skillById = skillComponent.GetSkillById(text);
			if (skillById != null)
			{
				skillComponent.AddSkillLevel(text, weaponConfig.OriginalLevels[i]);
			}
			else
			{
				skillById = SkillUtils.InitSkill(base.app, text, weaponConfig.OriginalLevels[i], base.app.configData.skillConfigs[text]);
				skillComponent.AddSkill(skillById);
			}
			// A non-passive skill is also cast once on the entity itself right away; the refresh
			// step then runs for every skill.
			if (skillById.skillConfig.CastType != CastType.PASSIVE)
			{
				this.showTip(battleEntity, skillById, delegate
				{
					SkillExecutor.ExecuteSkill(battleEntity, battleEntity, skillById, 0);
				});
			}
			this.showTip(battleEntity, skillById, delegate
			{
				this.RefreshSkillAttribute(battleEntity, skillById);
			});
		}
	}

	private void showTip(BattleEntity battleEntity, SkillInfo skill, Action handler)
	{
		AttributeComponent attributeComponent = battleEntity.GetComponent<AttributeComponent>();
		AttributeComponent lastAttributeComponent = new AttributeComponent(attributeComponent);
		float maxHpValue = attributeComponent.maxHpValue;
		handler.Invoke();
		float maxHpValue2 = attributeComponent.maxHpValue;
		CurrentAttributeComponent currentAttribute = battleEntity.GetComponent<CurrentAttributeComponent>();
		// Current HP moves by the max-HP change and is then capped at the new max; e.g. hp 80 with
		// max 100 becoming 120 gives 100.
		currentAttribute.hp += maxHpValue2 - maxHpValue;
		currentAttribute.hp = Math.Min(currentAttribute.hp, attributeComponent.maxHpValue);
		currentAttribute.commit();
		BattleData battleData = base.app.Stage.stageData as BattleData;
		if (battleData.IsPlayer(battleEntity))
		{
			// A max-HP change shows only the floored gain, e.g. 120.7 and 100.2 give 20; otherwise
			// one tip is shown per entry from GetAddTips.
			if (maxHpValue != maxHpValue2)
			{
				base.app.tipsSystem.Show(string.Format("{0}提升{1}", AppData.GetLangStr("Attri_1"), Mathf.Floor(maxHpValue2) - Mathf.Floor(maxHpValue)));
			}
			else
			{
				this.addAttribueTips(attributeComponent, lastAttributeComponent);
			}
		}
	}

	private void addAttribueTips(AttributeComponent attributeComponent, AttributeComponent lastAttributeComponent)
	{
		List<string> addTips = lastAttributeComponent.GetAddTips(attributeComponent);
		for (int i = 0; i < addTips.Count; i++)
		{
			base.app.tipsSystem.Show(addTips[i]);
		}
	}

	private void RefreshSkillAttribute(BattleEntity battleEntity, SkillInfo skill)
	{
		if (skill.skillConfig.CastType == CastType.PASSIVE)
		{
			AttributeUtils.RefreshSingleAttribute(battleEntity);
		}
	}
}
