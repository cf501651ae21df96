/*
 * Offers a choice of trial weapon before a battle. DoInit draws three distinct weapons by weight
 * from the ItemType 1 trial configs and marks the one with the highest ID as recommended. Picking
 * one uses a free trial kept in local storage or, once none remain, a rewarded video; players can
 * also fight empty-handed or watch an ad for a random weapon. Every route ends in battle, which
 * loads BattleLoadingStage with the chosen weapon id and the battle type from WeaponTrialData.
 * Guide step 9 is recorded when the view starts and closed when it stops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WeaponTrialMediator : BaseMediator
{
    /// <summary>
    /// Local-storage key for the remaining free picks. A missing key counts as FREE_COUNT, so a new
    /// player gets one free trial.
    /// </summary>
    public const string FREE_TRIAL_COUNT = "free_trial_count";
    public const int FREE_COUNT = 1;
    [SerializeField]
    private List<Button> skillBtns;
    [SerializeField]
    private List<Image> Icons;
    [SerializeField]
    private List<Image> AdIcons;
    [SerializeField]
    private List<Text> skillNames;
    [SerializeField]
    private Button NoSkillBtn;
    [SerializeField]
    private Button RandomSkillBtn;
    [SerializeField]
    private GameObject RandomAd;
    [SerializeField]
    private GameObject RandomAdTip;
    [SerializeField]
    private List<GameObject> recommendeds;

    private List<ItemConfig> trialWeapons;

    private BattleLoadingData battleLoadingData = new BattleLoadingData();

    /// <summary>
    /// Blocks repeat picks while a battle start or an ad is pending; only an unfinished ad resets
    /// it.
    /// </summary>
    private bool isClick;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(skillBtns[0], onClickSkill0);
        app.touchSystem.Regist(skillBtns[1], onClickSkill1);
        app.touchSystem.Regist(skillBtns[2], onClickSkill2);
        app.touchSystem.Regist(NoSkillBtn, EmptyHandBattle);

        List<TrialConfig> trialConfigs = new List<TrialConfig>();
        foreach (TrialConfig trialConfig in app.configData.trialConfigs.Values)
        {
            if (trialConfig.ItemType == 1)
            {
                trialConfigs.Add(trialConfig);
            }

        }

        RoleInfo roleInfo = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.roldId);
        int maxId = 0;
        ItemConfig itemConfig;
        trialWeapons = new List<ItemConfig>();
        // 添加技能1
        var skillConfig1 = trialConfigs.GetItemByWeight();
        itemConfig = app.configData.itemConfig[skillConfig1.Id];
        Icons[0].overrideSprite = app.assetSystem.LoadWeaponIconAsset(itemConfig.Icon);
        skillNames[0].text = itemConfig.Name;
        trialWeapons.Add(itemConfig);

        maxId = itemConfig.ID;
        // Each drawn config is removed before the next draw so the three choices differ, which
        // needs at least three ItemType 1 configs.
        trialConfigs.Remove(skillConfig1);

        // 添加技能2
        var skillConfig2 = trialConfigs.GetItemByWeight();
        itemConfig = app.configData.itemConfig[skillConfig2.Id];
        Icons[1].overrideSprite = app.assetSystem.LoadWeaponIconAsset(itemConfig.Icon);
        skillNames[1].text = itemConfig.Name;
        trialWeapons.Add(itemConfig);
        maxId = Mathf.Max(maxId, itemConfig.ID);

        trialConfigs.Remove(skillConfig2);
        // 添加技能3
        var skillConfig3 = trialConfigs.GetItemByWeight();
        itemConfig = app.configData.itemConfig[skillConfig3.Id];
        Icons[2].overrideSprite = app.assetSystem.LoadWeaponIconAsset(itemConfig.Icon);
        skillNames[2].text = itemConfig.Name;
        trialWeapons.Add(itemConfig);
        maxId = Mathf.Max(maxId, itemConfig.ID);
        int freeCount = app.localStorageSystem.GetInt(FREE_TRIAL_COUNT, FREE_COUNT);
        for (int i = 0; i < 3; i++)
        {
            // The ad icons appear on all three buttons once the free count is used up.
            AdIcons[i].gameObject.SetActive(freeCount <= 0);
        }
        for (int i = 0; i < recommendeds.Count; i++)
        {
            // maxId is the largest of the three item IDs, so the recommended marker goes on that
            // weapon. Because recommendeds is indexed against trialWeapons, it can hold at most
            // three entries.
            bool isBast = trialWeapons[i].ID == maxId;
            recommendeds[i].SetActive(isBast);
        }
        // During the guide, only the three weapon choices are offered.
        NoSkillBtn.gameObject.SetActive(!app.appData.guideData.isGuide);
        RandomSkillBtn.gameObject.SetActive(!app.appData.guideData.isGuide);
        RandomAdTip.SetActive(!app.appData.guideData.isGuide);
        app.touchSystem.Regist(RandomSkillBtn, OnClickRandomSkill);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Raises guideIndex to 9 when it is 9 or lower, then saves and commits the guide data.
        if (app.appData.guideData.guideIndex <= 9)
        {
            app.appData.guideData.guideIndex = 9;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        if (app.appData.guideData.isInStep(9))
        {
            app.appData.guideData.closeIndex = 9;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }
        Destroy(gameObject);
        return base.DoStop();
    }

    private void onClickSkill0()
    {
        clickSkill(0);
    }

    private void onClickSkill1()
    {
        clickSkill(1);
    }

    private void onClickSkill2()
    {
        clickSkill(2);
    }

    private void clickSkill(int index)
    {
        if (isClick) return;
        isClick = true;
        int freeCount = app.localStorageSystem.GetInt(FREE_TRIAL_COUNT, FREE_COUNT);
        if (freeCount > 0)
        {
            // The decremented count is written back to local storage before the battle starts.
            freeCount--;
            app.localStorageSystem.SetInt(FREE_TRIAL_COUNT, freeCount);
            battleLoadingData.trialWeaponId = trialWeapons[index].ID;
            app.cpsSystem.EventRequest("100005", "1");
            battle();
        }
        else
        {
            app.adSystem.PlayRewardedVideoAd(1, (isOver, type) =>
            {
                if (isOver)
                {
                    battleLoadingData.trialWeaponId = trialWeapons[index].ID;
                    app.cpsSystem.EventRequest("100005", "1");
                    battle();
                }
                else
                {
                    // An unfinished ad re-enables the buttons so the player can choose again.
                    isClick = false;
                }
            });
        }
    }

    private void OnClickRandomSkill()
    {
        // gameConfig entry 101 supplies the rate passed to PlayRateVideoAd, and the battle starts
        // only when the ad reports completion.
        int rate = app.configData.gameConfig[101].Value;
        app.adSystem.PlayRateVideoAd(rate, 1, (isOver, adType) =>
        {
            if (isOver)
            {
                app.cpsSystem.EventRequest("100011", "1");
                GetRandomWeapon();
                battle();
            }
        });
    }

    /// <summary>
    /// Draws one weapon by weight from all the ItemType 1 trial configs, independently of the three
    /// shown.
    /// </summary>
    private void GetRandomWeapon()
    {
        app.cpsSystem.EventRequest("110002", "1");
        List<TrialConfig> trialConfigs = new List<TrialConfig>();
        foreach (TrialConfig trialConfig in app.configData.trialConfigs.Values)
        {
            if (trialConfig.ItemType == 1)
            {
                trialConfigs.Add(trialConfig);
            }

        }
        // 添加技能1
        var skillConfig1 = trialConfigs.GetItemByWeight();
        ItemConfig itemConfig = app.configData.itemConfig[skillConfig1.Id];
        battleLoadingData.trialWeaponId = itemConfig.ID;
    }

    private void EmptyHandBattle()
    {
        app.cpsSystem.EventRequest("110001", "1");
        battle();
    }

    private void battle()
    {
        app.cpsSystem.EventRequest("90" + app.appData.userInfo.roldId, "1");
        app.transitionSystem.Show(2, Utils.GetRandomInList(app.configData.tipsConfigs).Tips);
        // systemData must be a WeaponTrialData; otherwise the cast yields null and reading
        // battleType throws.
        battleLoadingData.battleType = (systemData as WeaponTrialData).battleType;
        app.RunWithStage(new BattleLoadingStage(), battleLoadingData);
    }
}
