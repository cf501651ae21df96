/*
 * Builds a boss reward from the item tied to the damage component's rank. For each box ID in that
 * item's Param list, it draws one weighted BoxConfig that fits the user's level. It then resolves
 * the promise synchronously with a RewardData.
 */
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetBossRusultCmd : MsgCmd
{
	public GetBossRusultCmd(GameApp _app) : base(_app)
	{
	}

	public override IPromise<object> Send(params object[] args)
	{
		Promise<object> promise = new Promise<object>();
		RewardData rewardData = new RewardData();
		// The static list is cleared and refilled on every Send and handed out as rewardList, so
		// every RewardData from this command shares that one list instance.
		GetBossRusultCmd.list.Clear();
		DamageStatisticSelementComponent damageStatisticSelementComponent = (DamageStatisticSelementComponent)args[0];
		int itemId = base.app.configData.bossRankConfigs[damageStatisticSelementComponent.Rank].ItemId;
		ItemConfig itemConfig = base.app.configData.itemConfig[itemId];
		for (int i = 0; i < itemConfig.Param.Count; i++)
		{
			// A box with an empty LevelRange applies at any level; otherwise the user's level must
			// appear in its LevelRange.
			BoxConfig itemByWeight = Utils.GetItemByWeight<BoxConfig>(base.app.configData.boxByBoxIdConfigs[itemConfig.Param[i]].FindAll((BoxConfig box) => box.LevelRange.Count == 0 || box.LevelRange.IndexOf(base.app.appData.userInfo.level) >= 0));
			// A draw with ItemId 0 adds no reward, so the result can hold fewer entries than
			// Param.
			if (itemByWeight.ItemId != 0)
			{
				RewardInfo item = new RewardInfo
				{
					ItemId = itemByWeight.ItemId,
					Count = itemByWeight.ItemNum,
					Level = itemByWeight.Level,
					Quality = itemByWeight.Quality
				};
				GetBossRusultCmd.list.Add(item);
			}
		}
		rewardData.rewardList = GetBossRusultCmd.list;
		rewardData.boxType = itemConfig.Res;
		rewardData.animType = itemConfig.BoxAnim;
		rewardData.rewardParam = 1;
		promise.Resolve(rewardData);
		return promise;
	}

	private static List<RewardInfo> list = new List<RewardInfo>();
}
