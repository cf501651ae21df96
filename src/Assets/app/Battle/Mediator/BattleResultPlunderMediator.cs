/*
 * Drives the battle result screen that lists plundered drops and a rank table, and grants those
 * drops to the player's saved data. DoInit wires the buttons and picks which controls show based
 * on whether any drops exist. ShowUI then builds the merged reward rows and the filtered,
 * rank-sorted player list. The merged list in items and the row mediators in mediators share
 * indexes, which the ad-doubling callback relies on. Doubling changes those same items, so a later
 * Get click grants the doubled counts. Every exit goes through close, which raises the
 * result-action event on FightUIData and removes the owning system.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using UnityEngine.UI;
using DG.Tweening;

public class BattleResultPlunderMediator : BaseMediator
{
    public Transform FirstAwardPanelContent;
    public BattleResultRewardMediator RewardItem;
    public Button BtnDouble;
    public Button BtnGet;

    [SerializeField]
    private GameObject WinBtnParent;
    [SerializeField]
    private Button ConfirmBtn;

    private BattleData battleData;
    private FightUIData fightUIData;

    /// <summary>
    /// Rewards after merging. Index i matches mediators[i] for the rows built in CreateRewards;
    /// equipment copies made by doubling are appended at the end.
    /// </summary>
    private List<ItemInfo> items = new List<ItemInfo>();
    private List<BattleResultRewardMediator> mediators = new List<BattleResultRewardMediator>();
    private List<BattleRankItemMediator> RankItemMediators = new List<BattleRankItemMediator>();

    [SerializeField]
    GameObject content;
    [SerializeField]
    GameObject preItem;
    [SerializeField]
    GameObject RewardTip;
    [SerializeField]
    GameObject noReward;
    [SerializeField]
    BattleRankItemMediator SelfRankItem;

    /// <summary>
    /// Set only after a completed rewarded ad. It selects which event code OnBtnGetClick sends.
    /// </summary>
    bool isDubble = false;

    override public IPromise DoInit()
    {
        battleData = stageData as BattleData;
        fightUIData = (FightUIData)stage.GetBean<FightUISystem>().systemData;

        app.touchSystem.Regist(BtnDouble, OnBtnDoubleClick);
        app.touchSystem.Regist(BtnGet, OnBtnGetClick);
        app.touchSystem.Regist(ConfirmBtn, OnBtnConfirmClick);

        // With at least one drop, the claim buttons and reward tip show. With none, only the
        // confirm button and the no-reward note show, and confirm closes without granting
        // anything.
        WinBtnParent.gameObject.SetActive(battleData.playerInfo.drops.Count > 0);
        ConfirmBtn.gameObject.SetActive(!(battleData.playerInfo.drops.Count > 0));
        RewardTip.SetActive(battleData.playerInfo.drops.Count > 0);
        noReward.SetActive(!(battleData.playerInfo.drops.Count > 0));
        ShowUI();
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Unregisters every row mediator and the self rank row from the system, then destroys the
        // rank row template and this screen object.
        system.RemoveBeans<BattleRankItemMediator>(RankItemMediators);
        system.RemoveBeans(mediators);
        system.RemoveBean(SelfRankItem);
        Destroy(preItem);
        Destroy(gameObject);
        return base.DoStop();
    }

    void ShowUI()
    {
        CreateRewards();
        CreateRanks();
    }

    void CreateRewards()
    {
        ItemInfo tempItem = null;

        for (int i = 0; i < battleData.playerInfo.drops.Count; i++)
        {
            ItemInfo item = battleData.playerInfo.drops[i];
            ItemType Type = item.config.Type;
            // Coin, Diamond and Fragment drops stack by ID: two coin drops of 50 and 30 with one
            // ID become a single entry of 80. The count is added onto the first ItemInfo object
            // kept for that ID.
            if (Type == ItemType.Coin || Type == ItemType.Diamond ||
                                       Type == ItemType.Fragment)
            {
                tempItem = items.Find(o => o.ID == item.ID);
                if (tempItem != null)
                {
                    tempItem.count += item.count;
                }
                else
                {
                    items.Add(item);
                }
            }
            else if (Type == ItemType.Equip)
            {
                items.Add(item);
            }
            else
            {
                continue;
            }

        }

        // Unparents whatever rows the content already holds, so only the rows built below remain
        // in it.
        FirstAwardPanelContent.DetachChildren();
		// From 16 rows on, a top-centre pivot keeps the grid fixed at its top edge as it grows
		// downward.
		if (items.Count >= 16) 
		{
			FirstAwardPanelContent.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f,1.0f);
		}
        for (int i = 0; i < items.Count; i++)
        {
            ItemInfo tempData = items[i];
            // Each row is a clone of the RewardItem template, registered with the system so DoStop
            // can remove it. Local scale is reset after parenting because SetParent keeps world
            // scale.
            BattleResultRewardMediator btnReward = GameObject.Instantiate(RewardItem);
            system.AddMediator(btnReward);
            btnReward.transform.SetParent(FirstAwardPanelContent);
            btnReward.transform.localScale = Vector3.one;
            btnReward.setData(tempData.config.Type, null, tempData.count, tempData.ID, tempData.quality);
            mediators.Add(btnReward);
        }
    }

    void CreateRanks()
    {
        // Copies the battle's player list so the removals below leave battleData untouched.
        List<BattleEntity> players = new List<BattleEntity>();
        players.AddRange(battleData.entityComponent.players);

        // Runs backwards so RemoveAt does not shift entries that are still to be checked.
        for (int i = players.Count - 1; i >= 0; i--)
        {
            if (battleData.IsBoss(players[i]))
            {
                players.RemoveAt(i);
                continue;
            }


            // Entries ranked past totalEnemyCount + 1 are dropped: with 3 enemies, ranks 1 to 4
            // stay.
            if (players[i].GetComponent<CurrentAttributeComponent>().Rank > battleData.mapInfo.totalEnemyCount + 1)
            {
                players.RemoveAt(i);
                continue;
            }


        }

        // Sorts ascending by Rank, so rank 1 comes first. The subtraction is negative when a ranks
        // ahead of b.
        players.Sort(delegate (BattleEntity a, BattleEntity b)
        {
            return a.GetComponent<CurrentAttributeComponent>().Rank - b.GetComponent<CurrentAttributeComponent>().Rank;
        });
        content.transform.DetachChildren();
        for (int i = 0; i < players.Count; i++)
        {
            BattleRankItemMediator BRI = GameObject.Instantiate(this.preItem, content.transform).GetComponent<BattleRankItemMediator>();
            system.AddMediator(BRI);
            RankItemMediators.Add(BRI);
            BRI.setData(players[i]);
            BRI.transform.localScale = Vector3.one;
        }
        // The player's own row is a fixed scene object filled from playerInfo, separate from the
        // cloned list.
        system.AddMediator(SelfRankItem);
        SelfRankItem.setData(battleData.playerInfo, true);
    }

    /// <summary>
    /// Raises START_RESULT_ACTION on the fight UI data before commit, then removes the owning
    /// system from the stage. BossRusultMediator listens for that event to start its row
    /// animations.
    /// </summary>
    void close()
    {
        fightUIData.StartResultAction();
        fightUIData.commit();
        stage.RemoveBean(system);
    }

    void OnBtnGetClick()
    {
        // The event code sent depends on isFirstBattle and, outside a first battle, on whether the
        // rewards were doubled. The last code is sent every time.
        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("104", "1");
        }

        if (battleData.isFirstBattle == 0)
        {
            if (isDubble)
            {
                app.cpsSystem.EventRequest("4", "1");
            }
            else
            {
                app.cpsSystem.EventRequest("5", "1");
            }
        }
        app.cpsSystem.EventRequest("3003", "1");


        // Each entry is granted by type. The continue statements skip the generic stacking path
        // after the switch.
        for (int i = 0; i < items.Count; i++)
        {
            ItemInfo item = items[i];
            switch (item.config.Type)
            {
                case ItemType.Fragment:
                    // A fragment adds its full count to every role listed in the item config's
                    // Param that exists in role data. Missing roles are skipped.
                    for (int j = 0; j < item.config.Param.Count; j++)
                    {
                        RoleInfo roleInfo = app.appData.roleData.GetRoleInfoById(item.config.Param[j]);
                        if (roleInfo != null)
                        {
                            roleInfo.fragment += item.count;
                            roleInfo.commit();
                        }
                    }
                    new SaveRoleInfoCmd(app).Send();
                    continue;
                case ItemType.Diamond:
                    app.appData.userInfo.diamonds += item.count;
                    continue;
                case ItemType.Coin:
                    // The coin total is stored as a string and handled as a BigInteger, so 999
                    // plus a drop of 1 is written back as "1000" without int limits.
                    app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + item.count).ToString();
                    continue;
                case ItemType.Equip:
                    // Equipment is added as is and counts one item of its quality toward the daily
                    // equipment task.
                    app.appData.itemData.AddItem(item);
                    var updateTaskCmd = new UpdateTaskCmd(app);
                        updateTaskCmd.Send(TaskConditionType.Daily_Equip, item.quality, 1);
                    continue;
            }

            // Other types stack onto an existing item with the same config ID, or become a new
            // item built from the drop's ID, count, level and quality.
            ItemInfo itemInfo = app.appData.itemData.GetItemByConfigId(item.ID);
            if (itemInfo != null)
            {
                itemInfo.count += item.count;
            }
            else
            {
                itemInfo = ItemUtils.CreateItem(app, item.ID, item.count, item.level, item.quality);
                app.appData.itemData.AddItem(itemInfo);
            }
        }


        // Commits user and item data and sends both save commands before close removes the screen.
        app.appData.userInfo.commit();
        app.appData.itemData.ItemChange();
        app.appData.itemData.commit();
        new SaveUserInfoCmd(app).Send();
        new SaveItemInfoCmd(app).Send();
        close();

    }

    /// <summary>
    /// Doubling runs only when the rewarded ad reports isOver as true. A skipped or failed ad
    /// leaves the rewards and buttons unchanged.
    /// </summary>
    void OnBtnDoubleClick()
    {
        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("102", "1");
        }

        app.cpsSystem.EventRequest("3001", "1");
        if (battleData.isFirstBattle == 0)
        {
            app.cpsSystem.EventRequest("3", "1");
        }
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            if (isOver)
            {
                if (battleData.isFirstBattle == 1)
                {
                    app.cpsSystem.EventRequest("103", "1");
                }
                isDubble = true;
                app.cpsSystem.EventRequest("3002", "1");


                // Hiding the button prevents a second doubling.
                BtnDouble.gameObject.SetActive(false);
                // The count is taken before the loop, so equipment copies appended inside it are
                // not visited again.
                int c = items.Count;
                for (int i = 0; i < c; i++)
                {
                    BattleResultRewardMediator mediator = mediators[i];
                    ItemInfo tempItem = items[i];
                    switch (tempItem.config.Type)
                    {

                        // Coin and diamond counts double in place and their rows redraw. Fragments
                        // keep their count.
                        case ItemType.Coin:
                        case ItemType.Diamond:

                            tempItem.count *= 2;
                            mediator.setData(tempItem.config.Type, null, tempItem.count, tempItem.ID, 1);
                            break;
                        case ItemType.Equip:
                            // An equipment drop is duplicated as a new item with the same ID,
                            // count, level and quality and gets its own new row, so a Get click
                            // grants both.
                            ItemInfo dropItem = ItemUtils.CreateItem(app, tempItem.ID, tempItem.count, tempItem.level, tempItem.quality);
                            items.Add(dropItem);
                            mediator = GameObject.Instantiate(RewardItem);
                            system.AddMediator(mediator);
                            mediator.transform.SetParent(FirstAwardPanelContent);
                            mediator.setData(dropItem.config.Type, null, dropItem.count, dropItem.ID, dropItem.quality);
                            break;
                    }

                    // Applies to whichever row mediator now refers to: the existing row, or the
                    // one just created for an equipment copy.
                    mediator.transform.localScale = Vector3.one;
                }

                // Checks the 16-row pivot rule again because equipment copies add rows.
                if (items.Count >= 16)
                {
                    FirstAwardPanelContent.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1.0f);
                }
            }
        }
        );
    }

    void OnBtnConfirmClick()
    {
        close();
    }
}
