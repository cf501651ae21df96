/*
 * Shows the reward popup for the RewardData passed in as systemData, and grants the rewards when a
 * button is pressed. DoStart either shows the rewards at once or shows the box, plays a sound and
 * reveals the rewards after 1.5 seconds. The two claim buttons grant each reward once. The third
 * button plays a rate video ad and grants at double rate once the ad finishes. Granting saves user
 * info and then removes the system, whose stop destroys the view and runs the hander callback.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using UnityEngine.UI;

public class RewardMediator : BaseMediator
{
	public GameObject RewardItem;
	public GameObject RewardContent;
	public GameObject BoxAniParent;
	public GameObject RewardParent;
	public Image BoxIcon;
	public Image BoxMask;
	public Button BtnReward;
	public Button txtBtn;
    public Button BtnThird;
    public GameObject thirdContent;

    [SerializeField]
    Text TitleTxt;

	private RewardData rewardData;

	public override RSG.IPromise DoInit ()
	{
		// systemData is the RewardData that RewardSystem registers with AddSystemData before
		// adding this mediator.
		rewardData = (RewardData)systemData;
		app.touchSystem.Regist (BtnReward, OnRewardClick);
		app.touchSystem.Regist (txtBtn, OnRewardClick);
        app.touchSystem.Regist(BtnThird, OnDoubleClick);
		return base.DoInit ();
	}

	public override RSG.IPromise DoStart ()
	{
		BoxAniParent.SetActive (false);
		RewardParent.SetActive (false);
		// When animType is 0 the box is skipped and the rewards are shown at once.
		if (rewardData.animType == 0)
			ShowReward ();
		else
		{
			BoxIcon.sprite = app.assetSystem.LoadRewardSpriteAsset (rewardData.boxType);
			BoxMask.sprite = app.assetSystem.LoadRewardSpriteAsset (rewardData.boxType + "_mask");
			// After the 1.5 second delay the box is hidden and ShowReward runs.
			app.updateSystem.regist (new DelayAction (1.5f, () =>
			{
				OnAnimationEventHandler ();
			}));
			BoxAniParent.SetActive (true);
			app.audioSystem.PlaySound ("reward");
		}
		return base.DoStart ();
	}

	public override RSG.IPromise DoStop ()
	{
		UnityEngine.Object.Destroy(gameObject);
		// hander runs on every stop, after the view has been destroyed.
		if (rewardData.hander != null)
			rewardData.hander ();
		return base.DoStop ();
	}

	void OnAnimationEventHandler () {
		BoxAniParent.SetActive (false);
		ShowReward ();
	}

	void ShowReward()
	{
		app.adSystem.ShowScreenInsertion(false);
		BigInteger coin = 0;
		int diamond = 0;
		int coinCount = 0;       //金币物品个数统计
		int diamondCount = 0;    //钻石物品个数统计

		RewardParent.SetActive (true);
        List<RewardInfo> items = new List<RewardInfo>();
        // By default the double-reward area is shown and the single claim button is hidden. Only
        // the lone-role case swaps them.
        thirdContent.SetActive(true);
        BtnReward.gameObject.SetActive(false);
        // A single role reward gets its own layout: the claim button and one cell. rewardParam 1
        // gives the title "恭喜获得" and any other value gives "解锁英雄".
        if (rewardData.rewardList.Count == 1 && app.configData.roleConfig.ContainsKey(rewardData.rewardList[0].ItemId))
        {
            thirdContent.SetActive(false);
            BtnReward.gameObject.SetActive(true);
            TitleTxt.text = rewardData.rewardParam == 1 ? "恭喜获得" : "解锁英雄";
            GameObject go = Instantiate(RewardItem, RewardContent.transform);
            var mediator = go.GetComponent<RewardItemMediator>();
            system.AddMediator(mediator);
            mediator.SetData(rewardData.rewardList[0]);
            return;
        }
        // Grouping pass for display. Each role and each equipment reward gets its own cell. All
        // coin rewards share one cell, and so do all diamond rewards, while their totals are
        // summed. Other items merge by id.
        foreach (var rinfo in rewardData.rewardList)
        {
            if (app.configData.roleConfig.ContainsKey(rinfo.ItemId))
            {
                items.Add(rinfo);
                continue;
            }
            ItemConfig itemConfig = app.configData.itemConfig[rinfo.ItemId];
            var itemType = itemConfig.Type;
            switch (itemType)
            {
                case ItemType.Coin:
                    // For example, coin rewards of 100 and 50 add only the first entry as a cell,
                    // and coin becomes 150.
                    coin += rinfo.Count;
                    if (coinCount == 0)
                    {
                        items.Add(rinfo);
                        coinCount = 1;
                    }
                    continue;
                case ItemType.Diamond:
                    // Diamonds are summed as int, casting each BigInteger count.
                    diamond += (int)rinfo.Count;
                    if (diamondCount == 0)
                    {
                        items.Add(rinfo);
                        diamondCount = 1;
                    }
                    continue;
            }
            if (itemType == ItemType.Equip)
            {
                items.Add(rinfo);
                continue;
            }      
            // Merged items are added as copies, so the += below never changes the RewardInfo
            // objects inside rewardData.
            RewardInfo oldInfo = items.Find(reward => reward.ItemId == itemConfig.ID);
            if (oldInfo == null)
            {
                items.Add(new RewardInfo { ItemId = rinfo.ItemId, Level = rinfo.Level, Quality = rinfo.Quality, Count = rinfo.Count });
            }
            else
            {
                oldInfo.Count += rinfo.Count;
            }
        }
		// With 16 or more cells, the content pivot moves to top center (0.5, 1).
		if (items.Count >= 16)
		{
			RewardContent.transform.GetComponent<RectTransform> ().pivot = new Vector2 (0.5f,1);
		}
        for (int i = 0; i < items.Count; i++)
        {
            // Each cell gets a fresh RewardInfo. The coin and diamond cells have their counts
            // replaced by the summed totals, so the earlier example shows 150 rather than 100.
            RewardInfo item = new RewardInfo();
            item.Count = items[i].Count;
            if (!app.configData.roleConfig.ContainsKey(items[i].ItemId))
            {
                ItemConfig itemConfig = app.configData.itemConfig[items[i].ItemId];
                if (itemConfig.Type == ItemType.Coin)
                {
                    item.Count = coin;
                }
                if (itemConfig.Type == ItemType.Diamond)
                {
                    item.Count = diamond;
                }
            }
            item.Quality = items[i].Quality;
            item.Level = items[i].Level;
            item.ItemId = items[i].ItemId;
            GameObject go = Instantiate(RewardItem, RewardContent.transform);
            var mediator = go.GetComponent<RewardItemMediator>();
            system.AddMediator(mediator);
            mediator.SetData(item);
        }
	}

    void OnRewardClick()
    {
        addItems();
    }

    void OnDoubleClick()
    {
        // The rate passed to PlayRateVideoAd comes from gameConfig[102].Value. Only when the
        // callback reports isOver is the second event sent and the reward granted at rate 2.
        app.cpsSystem.EventRequest("100010", "1");
        int chance = app.configData.gameConfig[102].Value;
        app.adSystem.PlayRateVideoAd(chance, 1, (isOver, adType) =>
        {  
            if (isOver)
            {
                app.cpsSystem.EventRequest("100011", "1");
                addItems(2);
            }
        });
    }

	/// <summary>
	/// Grants from rewardData.rewardList, not from the grouped display list. rate multiplies coins,
	/// diamonds, fragments and stack counts, and repeats equipment creation.
	/// </summary>
	private void addItems(int rate = 1)
	{
        var coin = BigInteger.Zero;
        int diamond = 0;
        int itemCount = 0;
        rewardData.rewardList.ForEach(item =>
        {
            // Entries with ItemId 0 are skipped.
            if (item.ItemId == 0)
                return;
            if (app.configData.roleConfig.ContainsKey(item.ItemId))
            {
                // Role rewards ignore rate. rewardParam 1 sends GetRoleCmd, any other value sends
                // UnlockRoleCmd, and role info is saved after each one.
                if (rewardData.rewardParam == 1)
                {
                    new GetRoleCmd(app).Send(item.ItemId);
                }
                else
                {
                    new UnlockRoleCmd(app).Send(item.ItemId);
                }
                new SaveRoleInfoCmd(app).Send();
                return;
            }
            ItemConfig itemConfig = app.configData.itemConfig[item.ItemId];
            ItemInfo itemInfo = null;
                
            switch (itemConfig.Type)
            {
                case ItemType.Coin:
                    coin += item.Count * rate;
                    break;
                case ItemType.Diamond:
                    diamond += (int)item.Count * rate;
                    break;
                case ItemType.Equip:
                    // A weapon whose config ID is already owned is skipped entirely, and it adds
                    // nothing to itemCount.
                    if (itemConfig.EquipType == EquipType.Weapon)
                    {
                        ItemInfo old = app.appData.itemData.items.Find(info => info.config.ID == item.ItemId);
                        if (old != null)
                        {
                            break;
                        }
                    }
                    ++itemCount;
                    // Equipment is created rate times as separate items, each with Count as its
                    // count, so rate 2 adds two copies.
                    for (int i = 0; i < rate; i++)
                    {
                        itemInfo = ItemUtils.CreateItem(app,item.ItemId, (int)item.Count, item.Level, item.Quality);
                        app.appData.itemData.AddItem(itemInfo);
                    }
                    // The daily equipment task is updated with the quality of the last created
                    // item.
                    new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Equip, itemInfo.quality,1);
                    break;
                case ItemType.Fragment:
                    // Fragments go to every existing role listed in Param. For example, Count 5 at
                    // rate 2 adds 10 fragments to each of those roles.
                    for(int i = 0; i < itemConfig.Param.Count; i++)
                    {
                        RoleInfo roleInfo = app.appData.roleData.GetRoleInfoById(itemConfig.Param[i]);
                        if(roleInfo != null)
                        {
                            roleInfo.fragment += (int)item.Count * rate;
                            roleInfo.commit();
                        }  
                    }
                    new SaveRoleInfoCmd(app).Send();
                    break;
                default:
                    ++itemCount;
                    // Stackable items are added to an existing stack found by config id; otherwise
                    // a new item is created with the multiplied count.
                    itemInfo = app.appData.itemData.GetItemByConfigId(item.ItemId);
                    if (itemInfo != null)
                    {
                        itemInfo.count += (int)item.Count * rate;
                    }
                    else
                    {
                        itemInfo = ItemUtils.CreateItem(app, item.ItemId, (int)item.Count * rate, item.Level, item.Quality);
                        app.appData.itemData.AddItem(itemInfo);
                    }
                    break;
            }
            
        });
        if (coin > 0 || diamond > 0)
        {
            // Coins are stored as a decimal string, so the value is parsed, added to and written
            // back. Diamonds are a plain int.
            app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + coin).ToString();
            app.appData.userInfo.diamonds += diamond;
        }
        // Item data is committed and saved only when equipment or a stackable item was added.
        // Fragment grants save role info on their own.
        if (itemCount > 0)
        {
            app.appData.itemData.commit();
            new SaveItemInfoCmd(app).Send();
        }
        // User info is always saved. After the save resolves, the commit notifies listeners and
        // removing the system closes the popup.
        new SaveUserInfoCmd(app).Send().Then(v =>
        {
            app.appData.userInfo.commit();
            stage.RemoveBean(system);
        });
	}
}
