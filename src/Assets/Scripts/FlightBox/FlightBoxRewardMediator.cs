/*
 * Builds and grants a flight box reward. Init picks one of three box item ids in rotation, rolls a
 * weighted box entry for each param of that item, and fills the serialized cells from the results.
 * Receive plays a rate video ad and grants the rolled rewards only when the ad reports completion,
 * adding currency, equipment or stackable items, then commits and saves user and item data. Both
 * buttons remove the panel through the system, and stop destroys its game object.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class FlightBoxRewardMediator : BaseMediator
{
    [SerializeField]
    private GameObject GoldItem;
    [SerializeField]
    private GameObject DiamondItem;
    [SerializeField]
    private List<FlightBoxRewardItemMediator> rewards;
    [SerializeField]
    private Button BtnReceive;
    [SerializeField]
    private Button BtnClose;

    /// <summary>
    /// Item id of the box chosen this time; it also decides whether equipment cells show the rare
    /// badge.
    /// </summary>
    private int rewardItemId;

    /// <summary>
    /// Rewards rolled during DoInit. GetReward grants exactly these, so every entry is granted even
    /// when there are more entries than cells.
    /// </summary>
    private List<RewardInfo> rewardsInfos = new List<RewardInfo>();

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnReceive, BtnReceiveClick);
        app.touchSystem.Regist(BtnClose, BtnCloseClick);

        // The stored counter rotates 0, 1, 2: a stored 0 picks 1011 and saves 1, a 1 picks 1012
        // and saves 2, and a 2 picks 1013 and saves 0.
        int flightBoxTime = app.localStorageSystem.GetInt("flight_box_time", 0);
        switch (flightBoxTime)
        {
            case 0:
                rewardItemId = 1011;
                break;
            case 1:
                rewardItemId = 1012;
                break;
            case 2:
                rewardItemId = 1013;
                break;
        }
        flightBoxTime++;
        flightBoxTime %= 3;
        app.localStorageSystem.SetInt("flight_box_time", flightBoxTime);

        ItemConfig itemconfig = app.configData.itemConfig[rewardItemId];
        for (int i = 0; i < itemconfig.Param.Count; i++)
        {
            // Keeps box entries with an empty LevelRange or one listing the player's level, then
            // picks one by weight from what remains.
            BoxConfig boxConfig = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[itemconfig.Param[i]].FindAll(box => box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0));
            // An entry with ItemId 0 grants nothing, so a box can yield fewer rewards than it has
            // params.
            if (boxConfig.ItemId != 0)
            {
                RewardInfo rewardInfo = new RewardInfo();
                rewardInfo.ItemId = boxConfig.ItemId;
                rewardInfo.Count = boxConfig.ItemNum;
                rewardInfo.Level = boxConfig.Level;
                rewardInfo.Quality = boxConfig.Quality;
                // For this item id the rolled count is replaced by a price-based amount computed
                // below.
                if (rewardInfo.ItemId == 666)
                {
                    // Looks up config 10000 + (MergeLevel - 2), clamped to at least 10001; a
                    // MergeLevel of 2 or below gives 10001.
                    int lv = app.appData.mergeData.MergeLevel - 2;
                    lv = lv >= 1 ? lv : 1;
                    ItemConfig config = app.configData.itemConfig[10000 + lv];
                    BigInteger price = app.appData.mergeData.GetCurrentPrice(config.ID, config.Gold);
                    // Uses integer arithmetic: with MergeLevel 10 and a current price of 500, 500
                    // * 90 * 2 + 1000 = 91000, and 91000 / 100 = 910.
                    price = price * (100 - app.appData.mergeData.MergeLevel) * 2 + 1000;
                    price = price / 100;
                    rewardInfo.Count = price;
                }
                rewardsInfos.Add(rewardInfo);
            }
        }

        // Cells past the number of rolled rewards are hidden. A reward id found in neither the
        // item config nor the role config leaves its cell with its prefab defaults.
        for (int i = 0; i < rewards.Count; i++)
        {
            if (i < rewardsInfos.Count)
            {
                if (app.configData.itemConfig.ContainsKey(rewardsInfos[i].ItemId))
                {
                    ItemConfig config = app.configData.itemConfig[rewardsInfos[i].ItemId];

                    rewards[i].ImgIcon.sprite = app.assetSystem.LoadItemIconAsset(config.Icon);
                    rewards[i].rare.SetActive(false);
                    // Counted types show an abbreviated number and hide the quality frame and
                    // level. Equipment hides the count and shows level and quality art instead.
                    // Other item types only get the icon and scale.
                    switch (config.Type)
                    {
                        case ItemType.Coin:
                        case ItemType.Diamond:
                        case ItemType.Fragment:
                        case ItemType.Lottery_Card:
                        case ItemType.Skill_All_Card:
                            rewards[i].TextNum.text = BigNumUtils.ToString(rewardsInfos[i].Count, 2);
                            rewards[i].ImgQuality.gameObject.SetActive(false);
                            rewards[i].lvTxt.gameObject.SetActive(false);
                            break;
                        case ItemType.Equip:
                            rewards[i].TextNum.gameObject.SetActive(false);
                            rewards[i].lvTxt.text = rewardsInfos[i].Level + "级";
                            rewards[i].QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset(rewardsInfos[i].Quality);
                            rewards[i].ImgQuality.sprite = app.assetSystem.LoadItemQualityAsset(rewardsInfos[i].Quality);
                            // The rare badge appears only for equipment from box 1011.
                            rewards[i].rare.SetActive(rewardItemId == 1011);
                            break;
                    }
                    rewards[i].ImgIcon.transform.localScale = UIConfig.GetItemScale(config.Type);
                }
                else if (app.configData.roleConfig.ContainsKey(rewardsInfos[i].ItemId))
                {
                    RoleConfig config = app.configData.roleConfig[rewardsInfos[i].ItemId];
                    rewards[i].TextNum.gameObject.SetActive(false);
                    rewards[i].QualityBg.gameObject.SetActive(false);
                    rewards[i].ImgQuality.gameObject.SetActive(false);
                    rewards[i].lvTxt.gameObject.SetActive(false);
                    rewards[i].ImgIcon.gameObject.SetActive(false);
                    rewards[i].ImgIcon.transform.localScale = UIConfig.GetItemScale(ItemType.Character);
                }
            }
            else
            {
                rewards[i].gameObject.SetActive(false);
            }
        }

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Removing the panel through the system ends here, so this destroys the instantiated
        // prefab.
        Destroy(gameObject);
        return base.DoStop();
    }

    /// <summary>
    /// The panel is removed right after the ad request, without waiting for the ad callback.
    /// </summary>
    private void BtnReceiveClick()
    {
        // The rate type comes from game config entry 99's Value and is passed to the ad system.
        int rateType = app.configData.gameConfig[99].Value;
        app.adSystem.PlayRateVideoAd(rateType, 1, (isOver, adType) =>
        {
            // Rewards are granted only when the ad reports it finished.
            if (isOver)
            {
                GetReward();
            }
        });

        // Skips removal when the close button has already been destroyed.
        if (!BtnClose.IsDestroyed())
        {
            system.RemoveBean(this);
        }
    }

    private void GetReward()
    {
        app.cpsSystem.EventRequest("100017", "1");

        for (int i = 0; i < rewardsInfos.Count; i++)
        {
            if (app.configData.itemConfig.ContainsKey(rewardsInfos[i].ItemId))
            {
                ItemInfo item = null;
                ItemConfig config = app.configData.itemConfig[rewardsInfos[i].ItemId];
                switch (config.Type)
                {
                    case ItemType.Coin:
                        // Coins are stored as a decimal string, so the sum goes through BigInteger
                        // and large totals cannot overflow.
                        app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + rewardsInfos[i].Count).ToString();
                        // The first reward's effect starts at GoldItem and any later reward's
                        // effect at DiamondItem, whatever its type.
                        if (i == 0)
                        {
                            app.appData.userInfo.ShowCoinEffect(GoldItem.transform.position);
                        }
                        else
                        {
                            app.appData.userInfo.ShowCoinEffect(DiamondItem.transform.position);
                        }
                        break;
                    case ItemType.Diamond:
                        // The BigInteger count is cast to int, so it must fit in an int.
                        app.appData.userInfo.diamonds += (int)rewardsInfos[i].Count;
                        if (i == 0)
                        {
                            app.appData.userInfo.ShowDiamondEffect(GoldItem.transform.position);
                        }
                        else
                        {
                            app.appData.userInfo.ShowDiamondEffect(DiamondItem.transform.position);
                        }
                        app.appData.userInfo.commit();
                        break;
                    case ItemType.Equip:
                        // A weapon whose config id the player already owns is skipped. Other
                        // equipment always creates a new item.
                        if (config.EquipType == EquipType.Weapon && app.appData.itemData.items.Find(info => info.config.ID == config.ID) != null)
                        {
                            break;
                        }
                        item = ItemUtils.CreateItem(app, rewardsInfos[i].ItemId, (int)rewardsInfos[i].Count, rewardsInfos[i].Level, rewardsInfos[i].Quality);
                        app.appData.itemData.AddItem(item);
                        // Advances the daily equipment task by one for the new item's quality.
                        new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Equip, item.quality, 1);
                        break;
                    default:
                        // Other items stack onto an existing item with the same config id, or a
                        // new item is created if none exists.
                        item = app.appData.itemData.GetItemByConfigId(config.ID);
                        if (item != null)
                        {
                            item.count += (int)rewardsInfos[i].Count;
                        }
                        else
                        {
                            item = ItemUtils.CreateItem(app, rewardsInfos[i].ItemId, (int)rewardsInfos[i].Count, rewardsInfos[i].Level, rewardsInfos[i].Quality);
                            app.appData.itemData.AddItem(item);
                        }
                        break;
                }
            }
        }
        // Commits and saves once, after the loop has applied every reward.
        app.appData.userInfo.commit();
        app.appData.itemData.commit();

        new SaveItemInfoCmd(app).Send();
        new SaveUserInfoCmd(app).Send();
    }

    private void BtnCloseClick()
    {
        system.RemoveBean(this);
    }
}
