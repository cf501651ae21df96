/*
 * Drives the end-of-battle results panel. It stays hidden until the battle data raises game-over,
 * and may first wait behind a rewarded ad. It then computes and saves diamonds, gold, experience,
 * box experience and dan stars, fills the panel and sends report events. Boss battles stop before
 * any of this. The animated part starts later, when the shared FightUIData raises
 * start-result-action: StartAction chains delayed actions whose start times add up, so the dan
 * panel, star change, experience count-up, box experience and buttons appear in turn. Fields such
 * as addExp and the change flags carry state from the calculation to those delayed actions.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using RSG;
using DragonBones; 

//结算面板
public class BattleResultMediator : BaseMediator
{
    public Image titleBg;
    public Image ImgWin;
    public BattleMedalEffect DanView;
    public Text TextRanking;
    public Image IconRanking;
    public Text TextNowAddExp;
    public Slider ExpSlider;
    [SerializeField]
    private GameObject ExpBgAnim;
    public Text TextNowLevel;
    public BattleResultRewardMediator RewardItem1;
    public BattleResultRewardMediator RewardItem2;
    public BattleResultRewardMediator DanRewardItem1;
    public BattleResultRewardMediator DanRewardItem2;
    
    public GameObject BattleResultView;
    [SerializeField] private GameObject BtnNormalContent;
    [SerializeField] private Text doubleTxt;
    [SerializeField] private GameObject doubleStar;
    public Button BtnDouble;
    public Button BtnContinue;
    private BattleData battleData;
    private FightUIData fightUIData;

    [SerializeField] private GameObject MVPTip;
    [SerializeField] private Text MVPText;
    [SerializeField] private BattleResultBoxMediator resultBox;
    [SerializeField] private GameObject FreeAd;
    private bool rankState;
    private UIRoleSystem urs;

    public override IPromise DoInit()
    {
        // The casts tie this mediator to a stage whose data is a BattleData and a system whose
        // data is a FightUIData; any other type throws here.
        battleData = (BattleData) stageData;
        fightUIData = (FightUIData)systemData;
        // The result view stays hidden until game-over reaches OnGameOver.
        regist(battleData, "game-over", OnGameOver);
        BattleResultView.SetActive(false);
        app.touchSystem.Regist(BtnDouble, OnBtnDoubleClick);
        app.touchSystem.Regist(BtnContinue, OnBtnContinueClick);
        system.AddMediator(RewardItem1);
        system.AddMediator(RewardItem2);
        // The battle's role becomes the selected role while the panel is up, and DoStop sets it
        // back to the user's own role id.
        app.appData.userInfo.selectRoleId = battleData.playerInfo.roleConfig.ID;
        app.appData.userInfo.commit();
        BtnNormalContent.SetActive(false);
        setVisibleDoubleBtn(true);
        BtnContinue.gameObject.SetActive(true);
        // start-result-action begins the timed result animation in StartAction, while change-star
        // recalculates the dan reward slots.
        regist(fightUIData, "change-star",ChangStar);
        regist(fightUIData, "start-result-action",StartAction);
        system.AddMediator(resultBox);
        system.AddMediator(DanView);
        // The slider starts at the pre-battle progress. For example, 50 exp of a 200-exp level
        // gives 0.25; the 1f factor avoids integer division.
        PlayerExpConfig playerExpConfig = app.configData.playerExpConfigs[app.appData.userInfo.level];
        ExpSlider.value = app.appData.userInfo.exp * 1f / playerExpConfig.Exp;
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // urs is set only once AddUIRole has run. This moves the camera back from the 1.2 height
        // that AddUIRole gave it.
        if (urs != null)
        {
            urs.urm.transform.Find("Camera").localPosition = new Vector3(0F, 1.58F, 3.4F);
        }
        // Applies whatever experience the count-up coroutine has not yet added, so leaving early
        // still grants the full amount and leaves addExp at zero.
        addExps(addExp);
        if (battleData.isFirstBattle == 0)
        {
            app.cpsSystem.EventRequest("12", "1");
        }
        app.appData.userInfo.selectRoleId = app.appData.userInfo.roldId;
        app.appData.userInfo.commit();
        Destroy(gameObject);
        return base.DoStop();
    }

    private void ReportBattleTotalTime()
    {
        // The duration is measured from the startTime that BroadcastMediator sets when the fight
        // begins, and sorted into 30-second buckets. For example, 75 seconds reports 90003, and
        // 180 seconds or more reports nothing.
        var battleTime = DateTime.Now - battleData.startTime;
        if (battleTime.TotalSeconds < 30)
        {
            app.cpsSystem.AddData2ReportJson("90001", "1");
            return;
        }
        
        if (battleTime.TotalSeconds < 60)
        {
            app.cpsSystem.AddData2ReportJson("90002", "1");
            return;
        }
        
        if (battleTime.TotalSeconds < 90)
        {
            app.cpsSystem.AddData2ReportJson("90003", "1");
            return;
        }
        
        if (battleTime.TotalSeconds < 120)
        {
            app.cpsSystem.AddData2ReportJson("90004", "1");
            return;
        }
        
        if (battleTime.TotalSeconds < 150)
        {
            app.cpsSystem.AddData2ReportJson("90005", "1");
            return;
        }
        
        if (battleTime.TotalSeconds < 180)
        {
            app.cpsSystem.AddData2ReportJson("90006", "1");
        }
    }

    private void ReportCareerRank()
    {
        // Only ranks up to 3 are reported, under 90012 plus the rank; for example, rank 2 gives
        // 90014.
        if (battleData.Ranking <= 3)
        {
            app.cpsSystem.AddData2ReportJson((90012 + battleData.Ranking).ToString(), "1");
        }
    }

    private void ReportSkillUseCount()
    {
        // Each skill id is offset into its own code range. For example, skill 5 used 3 times sends
        // key 20005 with value 3; the hit and select reports use 30000 and 40000 the same way.
        foreach (var pair in battleData.skillUserCount)
        {
            app.cpsSystem.AddData2ReportJson((20000 + pair.Key).ToString(), pair.Value.ToString());
        }
    }
    
    private void ReportSkillHitCount()
    {
        foreach (var pair in battleData.skillHitCount)
        {
            app.cpsSystem.AddData2ReportJson((30000 + pair.Key).ToString(), pair.Value.ToString());
        }
    }
    
    private void ReportSkillSelectCount()
    {
        foreach (var pair in battleData.skillSelectCount)
        {
            app.cpsSystem.AddData2ReportJson((40000 + pair.Key).ToString(), pair.Value.ToString());
        }
    }

    /// <summary>
    /// The 4-second fallback that opens the panel after an ad; ShowSettlement unregisters it, and
    /// it stays null when no ad was played.
    /// </summary>
    DelayAction delayAction;
    private void OnGameOver(object[] obj)
    {
        // With a positive advanceConsume, a rewarded ad plays and the panel opens after 4 seconds
        // whatever the ad outcome. The ad callback only sends an event chosen by battle type.
        if (battleData.advanceConsume > 0)
        {
            delayAction = new DelayAction(4f,()=>{
                ShowSettlement();
            });
            app.updateSystem.regist(delayAction);
            app.adSystem.PlayRewardedVideoAd(1,(bool isOver, int adType)=>{
                if (isOver)
                {
                    if (battleData.battleType == BattleType.Normal)
                    {
                        app.cpsSystem.EventRequest("911003","1");
                    }
                    else
                    {
                        app.cpsSystem.EventRequest("911004","1");
                    }
                }
            });
        }else
        {
            // Otherwise ShowScreenInsertion(false) is called and the panel opens at once.
            app.adSystem.ShowScreenInsertion(false);
            ShowSettlement();
        }
    }
    private void ShowSettlement()
    {
        if (delayAction !=null)
        {
            app.updateSystem.unregist(delayAction);
        }
        
        // Boss battles get no settlement here: the view stays hidden, and no reward or report is
        // computed.
        if (battleData.battleType == BattleType.Boss)
        {
            return;
        }
        
        BattleResultView.SetActive(true);

        ReportBattleTotalTime();

        ReportCareerRank();

        ReportSkillUseCount();
        
        ReportSkillHitCount();

        ReportSkillSelectCount();
        
        app.cpsSystem.ReportBattleAllData("930009");
        app.adSystem.ShowBanner();
        JumpGuide();

        // Order matters here. CalcExp must set addExp before the count-up and DoStop use it, and
        // CalcDanReward sets the isAddDan and isAddStar flags that StartAction reads later. Every
        // reward is saved in this method, before the player presses any button.
        bool isWin = battleData.IsWin();
        SetTitle(isWin);
        ChangeUserWinCount(isWin);
        UpdateRank();
        UpdateMVP();
        CalcRewardDiamond();
        CalcRewardGold();
        CalcExp();
        AddBoxExp();
        UpdateDoubleBtn(isWin);
        AddUIRole(isWin);
        UpdateRankData(isWin);
        PlaySound(isWin);
        // The double button and its FreeAd marker stay visible only after a win.
        setVisibleDoubleBtn(isWin);
        UpdateTask(isWin);
        SendBattleCps(isWin);

        CalcDanReward();
        stage.AddSystem(new BattleResultPlunderSystem());
    }



    private void StartAction(object[] obj)
    {
        // Each Show step schedules its action at the current totalTime and returns when that part
        // ends, so the parts play back to back. For example, a dan-up takes 0.3 + 4.2 = 4.5
        // seconds, the star change then starts at 4.5 and the count-up after the dan animation
        // time, box experience follows 0.5 later and the buttons 1 second after that.
        float totalTime = 0F;
        totalTime = ShowDanChangPanal(totalTime);
        // Without a dan-up, the star change still waits at least 1 second.
        totalTime = Mathf.Max(totalTime, 1F);
        totalTime = ShowStarChange(totalTime);
        totalTime = ShowExpChange(totalTime);
        totalTime = ShowBoxExpChange(totalTime);
        totalTime = ShowBtnAction(totalTime);
    }

    private float ShowDanChangPanal(float totalTime)
    {
        if (isAddDan)
        {
            fightUIData.ShowUpDanPanle();
            fightUIData.commit();
            totalTime += 0.3F + 4.2F;
        }
        return totalTime;
    }

    private float ShowStarChange(float totalTime)
    {
        // The flags are read when the delay fires, not when it is scheduled; ShowBtnAction clears
        // them at the end of the sequence.
        var splitAction = new DelayAction(totalTime,()=>{
            if (isAddDan)
            {
                fightUIData.addDan();
            }
            if (isAddStar)
            {
                fightUIData.addStar();
            }
            if (isRemoveDan)
            {
                fightUIData.removeDan();
            }
            if (isRemoveStar)
            {
                fightUIData.removeStar();
            }
            
            
            fightUIData.commit();
        });
        app.updateSystem.regist(splitAction);
        
        // The returned end time grows by the BattleMedalEffect animation length of each change
        // that applies.
        if (isAddDan)
        {
            totalTime += BattleMedalEffect.GetAddDanTime();
        }
        if (isAddStar)
        {
            totalTime += BattleMedalEffect.GetAddStartTime();
        }
        
        if (isRemoveDan)
        {
            totalTime += BattleMedalEffect.GetRemoveDanTime();
        }
        if (isRemoveStar)
        {
            totalTime += BattleMedalEffect.GetRemoveStartTime();
        }
        
        
        return totalTime;
    }

    private float ShowExpChange(float totalTime)
    {
        // The coroutine adds one experience point per frame, but the next step starts only 0.5
        // seconds later, so a long count-up overlaps the box experience step.
        var expDelayAction = new DelayAction(totalTime,()=>{
            StartCoroutine(expAction());
        });
        app.updateSystem.regist(expDelayAction);
        return totalTime + 0.5F;
    }

    private float ShowBoxExpChange(float totalTime)
    {
        var boxExpAction = new DelayAction(totalTime,()=>{
            fightUIData.changeBoxExp();
            fightUIData.commit();
        });
        app.updateSystem.regist(boxExpAction);
        return totalTime + 1f;
    }

    private float ShowBtnAction(float totalTime)
    {
        // Reveals the buttons and clears the change flags, so a later getDoubleStar replay shows
        // only its own change.
        var btnAction = new DelayAction(totalTime,()=>{
            BtnNormalContent.SetActive(true);
            isAddDan = false;
            isAddStar = false;
            isRemoveDan = false;
            isRemoveStar = false;
        });
        app.updateSystem.regist(btnAction);
        return totalTime;
    }

    private void SendBattleCps(bool isWin)
    {
        if (isWin)
        {
            // Win events are chosen by GMConfig.AI_Career; any other career sends no career event,
            // but 50003 still goes out.
            switch (GMConfig.AI_Career)
            {
                case CareerType.Warrior:
                    app.cpsSystem.EventRequest("900004","1");
                    break;
                case CareerType.Archer:
                    app.cpsSystem.EventRequest("900005","1");
                    break;
                case CareerType.Wizard:
                    app.cpsSystem.EventRequest("900006","1");
                    break;
            }
            app.cpsSystem.EventRequest("50003","1");
            if (battleData.isFirstBattle == 1)
            {
                app.cpsSystem.EventRequest("101","1");
            }
        }
        else
        {
            app.cpsSystem.EventRequest("50002","1");
        }
    }

    private void UpdateTask(bool isWin)
    {
        if (isWin)
        {
            new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Battle_Win, 0, 1);
        }
    }

    private void PlaySound(bool isWin)
    {
        string musicState = isWin ? "win" : "fail";
        app.audioSystem.PlayMusic(musicState, false);
    }

    private void UpdateDoubleBtn(bool isWin)
    {
        doubleTxt.text = isWin ? "双倍升星" : "不掉星";
        doubleStar.SetActive(!isWin);
    }

    private void AddUIRole(bool isWin)
    {
        // Adds the role display system and lowers its camera to 1.2; DoStop restores 1.58 through
        // urs.
        stage.AddSystem(new UIRoleSystem());
        urs = stage.GetBean<UIRoleSystem>();
        urs.urm.transform.Find("Camera").localPosition = new Vector3(0F, 1.2F, 3.4F);
        UIRoleData uiRoleData = (UIRoleData)urs.systemData;
        // A winner plays the gleeful motion with CreateCaiDai, and a loser plays the loss motion
        // turned to -135 degrees.
        uiRoleData.motion = (isWin ? MotionState.Gleeful : MotionState.Loss);
        if (isWin)
        {
            uiRoleData.CreateCaiDai();
        }
        else
        {
            uiRoleData.localEulerAngles = new Vector3(0F, -135F, 0F);
        }
        // Shows the weapon the player held when the battle ended.
        int currentWeaponId = battleData.playerInfo.weaponComponent.CurrentWeapon.itemInfo.ID;
        uiRoleData.CurShowWeaponID = currentWeaponId;
        uiRoleData.commit();
    }

    private void UpdateRankData(bool isWin)
    {
        if (isWin)
        {
            // TodayWin is indexed by the role's career, so each career keeps its own daily win
            // count.
            app.appData.rankData.TodayWin[battleData.playerInfo.roleConfig.Career]++;
            new SaveRankDataCmd(app).Send();
        }
    }

    private void AddBoxExp()
    {
        // Box experience is a fixed config amount given win or lose.
        app.appData.battleResultBoxData.addExp(app.configData.gameConfig[56].Value);
        new SaveBattleResultBoxDataCmd(app).Send();
    }

    private void ChangeUserWinCount(bool isWin)
    {
        // Only the first two wins are counted and reported, as win_1 and win_2.
        if (isWin && app.appData.userInfo.winTimes < 2)
        {
            app.appData.userInfo.winTimes++;
            new SaveUserInfoCmd(app).Send();
            app.platformSystem.reportEvent("win_" + app.appData.userInfo.winTimes);
        }
    }

    private void JumpGuide()
    {
        // A player still before guide step 3 is moved to step 3 after any settled battle.
        if (app.appData.guideData.closeIndex < 3)
        {
            app.appData.guideData.closeAll();
            app.appData.guideData.jumpToStep(3);
            app.appData.guideData.commit();
        }
    }

    private void SetTitle(bool isWin)
    {
        ImgWin.sprite = app.assetSystem.LoadBattleSpriteAsset(isWin ? "battle_victory" : "battle_failure");
    }

    private void UpdateRank()
    {
        // Ranks 1–3 use the sprites no1–no3 and hide the number; other ranks use the nor sprite
        // with the rank as text. SetNativeSize then fits the icon to whichever sprite was loaded.
        if (battleData.Ranking <= 3)
        {
            IconRanking.overrideSprite = app.assetSystem.LoadBattleSpriteAsset("no" + battleData.Ranking);
            TextRanking.gameObject.SetActive(false);
        }
        else
        {
            IconRanking.overrideSprite = app.assetSystem.LoadBattleSpriteAsset("nor");
            TextRanking.gameObject.SetActive(true);
            TextRanking.text = battleData.Ranking.ToString();
        }
        IconRanking.SetNativeSize();
    }

    private void UpdateMVP()
    {
        var isMVP = battleData.entityComponent.IsMVP(battleData.playerInfo);
        MVPTip.SetActive(isMVP);
        // The percentage label is always filled but shown only for the MVP.
        MVPText.text = $"+{app.configData.gameConfig[52].Value}%";
        MVPText.gameObject.SetActive(isMVP);
    }

    /// <summary>
    /// Experience still to be applied: CalcExp sets it, expAction drains it and DoStop flushes the
    /// rest.
    /// </summary>
    private int addExp;

    private void CalcExp()
    {
        // Ranks 1–3 take fixed config values; other ranks get (totalEnemyCount + 1 - Ranking) * 2.
        // For example, 9 enemies at rank 6 gives (9 + 1 - 6) * 2 = 8.
        var rank = battleData.Ranking;
        switch (rank)
        {
            case 1:
                addExp = app.configData.gameConfig[32].Value;
                break;
            case 2:
                addExp = app.configData.gameConfig[31].Value;
                break;
            case 3:
                addExp = app.configData.gameConfig[30].Value;
                break;
            default:
                addExp = (battleData.mapInfo.totalEnemyCount + 1 - battleData.Ranking) * 2;
                break;
        }

        addExp = MVPAddition(addExp);
        TextNowAddExp.text = "+" + addExp;
        TextNowLevel.text = app.appData.userInfo.level.ToString();
    }

    private int MVPAddition(int addExp)
    {
        // Adds the percentage shown by UpdateMVP using integer division. For example, 8 exp at 20
        // gives 8 + 160 / 100 = 9.
        if (battleData.entityComponent.IsMVP(battleData.playerInfo))
        {
            return addExp + addExp * app.configData.gameConfig[52].Value / 100;
        }
        else
        {
            return addExp;
        }
    }


    System.Collections.IEnumerator expAction()
    {
        // Going one point per frame animates the slider and the level text; each addExps call
        // lowers addExp.
        while (addExp > 0)
        {
            addExps(1);
            yield return null;
        }
    }

    private void addExps(int exp)
    {
        // A level-up needs the total to exceed the requirement. With 99 of 100, adding 1 gives
        // exactly 100 and the level stays; the next point gives 101, so the level rises and 1
        // carries over. Each call handles at most one level-up.
        addExp -= exp;
        PlayerExpConfig playerExpConfig = app.configData.playerExpConfigs[app.appData.userInfo.level];
        if ((app.appData.userInfo.exp + exp) > playerExpConfig.Exp)
        {
            app.appData.userInfo.level++;
            // Each new level sends 400 plus the level, so reaching level 5 sends 405; levels 3 to
            // 6 are also reported to the platform.
            app.cpsSystem.EventRequest((400 + app.appData.userInfo.level).ToString(),"1");
            if (app.appData.userInfo.level >= 3 && app.appData.userInfo.level <=6)
            {
                app.platformSystem.reportEvent("level_" + app.appData.userInfo.level);
            }
            TextNowLevel.text = app.appData.userInfo.level.ToString();
            app.appData.userInfo.exp = app.appData.userInfo.exp + exp - playerExpConfig.Exp;
            // The slider below is measured against the new level's requirement.
            playerExpConfig = app.configData.playerExpConfigs[app.appData.userInfo.level];
        }
        else
        {
            app.appData.userInfo.exp += exp;
        }
        DoSaveUserInfo();
        ExpSlider.value = app.appData.userInfo.exp * 1f / playerExpConfig.Exp;
    }

    /// <summary>
    /// Kept as a BigInteger because it is added to the coin total, which is stored as a BigInteger
    /// string.
    /// </summary>
    private System.Numerics.BigInteger addGold;
    private void CalcRewardGold()
    {
        // The gold item is two tiers below MergeLevel, at least 1, so MergeLevel 10 uses item
        // 10008. Its current price is scaled by (100 - MergeLevel) and by 10 for first place or 5
        // otherwise, then divided by 10000. For example, price 1,000,000 at MergeLevel 10 and rank
        // 1 gives 1,000,000 * 90 * 10 / 10000 = 90,000.
        int level = app.appData.mergeData.MergeLevel - 2;
        level = level >= 1 ? level : 1;
        ItemConfig goldItemConfig = app.configData.itemConfig[10000 + level];
        if (battleData.Ranking == 1)
        {
            addGold = app.appData.mergeData.GetCurrentPrice(goldItemConfig.ID, goldItemConfig.Gold) *
                  (100 - app.appData.mergeData.MergeLevel) * 10;
        }
        else
        {
            addGold = app.appData.mergeData.GetCurrentPrice(goldItemConfig.ID, goldItemConfig.Gold) *
                  (100 - app.appData.mergeData.MergeLevel) * 5;
        }
        addGold /= 10000;
        app.appData.userInfo.coin = (System.Numerics.BigInteger.Parse( app.appData.userInfo.coin)+addGold).ToString();
        DoSaveUserInfo();
        // With no dan info, setData uses its index argument as the item config id, so 666 here
        // selects the shown item; 888 does the same for diamonds.
        RewardItem1.setData(ItemType.Coin, null, addGold, 666,1);
    }
    
    private int addDiamond;
    private void CalcRewardDiamond()
    {
        // Uses the same ranking rule as CalcExp, with its own config entries, but adds no MVP
        // bonus.
        switch (battleData.Ranking)
        {
            case 1:
                addDiamond = app.configData.gameConfig[29].Value;
                break;
            case 2:
                addDiamond = app.configData.gameConfig[28].Value;
                break;
            case 3:
                addDiamond = app.configData.gameConfig[27].Value;
                break;
            default:
                addDiamond = (battleData.mapInfo.totalEnemyCount + 1 - battleData.Ranking) * 2;
                break;
        }

        app.appData.userInfo.diamonds += addDiamond;
        DoSaveUserInfo();
        RewardItem2.setData(ItemType.Diamond, null, addDiamond, 888, 1);
    }
    
    /// <summary>
    /// UpgradeStar sets these flags, the delayed actions from ShowStarChange read them and
    /// ShowBtnAction clears them. isDubble records that the doubling ad finished after a win, for
    /// the Continue events.
    /// </summary>
    bool isRemoveDan;
    bool isRemoveStar;
    bool isAddDan;
    bool isAddStar;
    bool isDubble;
    
    void CalcDanReward()
    {
        // The reward info is looked up before any star upgrade, so the slots show the rewards of
        // the dan held when the battle ended.
        DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
        // Only first place earns a star.
        if (battleData.Ranking == 1)
        {
            UpgradeStar(danRewardInfo);
            DoSaveUserInfo();
        }
        DanRewardItem1.gameObject.SetActive(false);
        DanRewardItem2.gameObject.SetActive(false);
        // Only the first two configured items have slots; later items are looked up but not shown.
        for (int i = 0; i < danRewardInfo.config.Items.Count; i++)
        {
            ItemConfig itemConfig = app.configData.itemConfig[danRewardInfo.config.Items[i]];
            if (i == 0)
            {
                system.AddMediator(DanRewardItem1);
                DanRewardItem1.gameObject.SetActive(true);
                DanRewardItem1.setData(itemConfig.Type, danRewardInfo,danRewardInfo.config.Nums[i], i, 1, false,danRewardInfo.state);
            }

            if (i == 1)
            {
                system.AddMediator(DanRewardItem2);
                DanRewardItem2.gameObject.SetActive(true);
                DanRewardItem2.setData(itemConfig.Type, danRewardInfo,danRewardInfo.config.Nums[i], i, 1, false,danRewardInfo.state);
            }
            
        }
        rankState = danRewardInfo.state;

    }

    private void UpgradeStar(DanRewardInfo danRewardInfo)
    {
        // Adds one star. Going past the dan's star cap promotes to the next dan with 1 star, or at
        // the last dan holds at the cap. For example, with a cap of 3 and 3 stars, 4 > 3, so Dan 2
        // becomes Dan 3 with 1 star and isAddDan is set.
        app.appData.userInfo.DanStar += 1;
        if (app.appData.userInfo.DanStar > danRewardInfo.config.Star)
        {
            // At or above the list size, the dan is clamped to the list count and the stars to the
            // cap, and isAddDan stays false.
            if (app.appData.userInfo.Dan >= app.appData.danRewardData.list.Count)
            {
                app.appData.userInfo.Dan = app.appData.danRewardData.list.Count;
                app.appData.userInfo.DanStar = danRewardInfo.config.Star;
            }
            else
            {
                app.appData.userInfo.Dan += 1;
                app.appData.userInfo.DanStar = 1;
                isAddDan = true;
            }

            danRewardInfo =
                app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            // This event goes out on every cap overflow, even at the top dan. The max-dan event
            // and the platform milestones go out only the first time a dan is reached.
            app.cpsSystem.EventRequest((28000 + app.appData.userInfo.Dan).ToString(), "1");
            if (app.appData.userInfo.Dan > app.appData.userInfo.maxDan)
            {
                app.cpsSystem.EventRequest((18000 + app.appData.userInfo.Dan).ToString(), "1");
                app.appData.userInfo.maxDan = app.appData.userInfo.Dan;
                if (app.appData.userInfo.Dan == 2)
                {
                    app.platformSystem.reportEvent("bronze");
                }else if (app.appData.userInfo.Dan == 3)
                {
                    app.platformSystem.reportEvent("sliver");
                }else if (app.appData.userInfo.Dan == 4)
                {
                    app.platformSystem.reportEvent("gold");
                }
            }
        }
        else
        {
            isAddStar = true;
        }
    }


    private void OnBtnDoubleClick()
    {
        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("105","1");
        }
        app.cpsSystem.EventRequest("3004","1");
        if (battleData.isFirstBattle == 0)
        {
            app.cpsSystem.EventRequest("6","1");
        }
        // The times value comes from config entry 109, and getDoubleStar runs only when the ad
        // reports it finished.
        int times = app.configData.gameConfig[109].Value;
        app.adSystem.PlayRateVideoAd(times,1,(isOver, adType)=>{
            if(isOver)
            {
                getDoubleStar();
            }
        });
    }

    private void getDoubleStar()
    {
        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("107","1");
        }
        // Win or loss, a finished ad adds one star through UpgradeStar and hides the button. Only
        // the reported event differs, and isDubble is set only on a win.
        if (battleData.IsWin())
        {
            app.cpsSystem.EventRequest("3005","1");
            isDubble = true;
            setVisibleDoubleBtn(false);
            
            DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            UpgradeStar(danRewardInfo);
            danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            DoSaveUserInfo();
        }else
        {
            app.cpsSystem.EventRequest("3007","1");
            setVisibleDoubleBtn(false);
            DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            UpgradeStar(danRewardInfo);
            DoSaveUserInfo();
        }
        // Replays the dan panel and star change from time zero, driven by the flags this upgrade
        // just set.
        float totalTime = 0F;
        totalTime = ShowDanChangPanal(totalTime);
        totalTime = ShowStarChange(totalTime);
    }


    private void setVisibleDoubleBtn(bool isVisible)
    {
        BtnDouble.gameObject.SetActive(isVisible);
        FreeAd.gameObject.SetActive(isVisible);
    }
    private void OnBtnContinueClick()
    {
        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("106","1");
        }
        app.cpsSystem.EventRequest("3006","1");
        // Outside the first battle, the reported event depends on whether the doubling ad was
        // completed.
        if (battleData.isFirstBattle == 0)
        {
            if (isDubble)
            {
                app.cpsSystem.EventRequest("7","1");
            }
            else
            {
                app.cpsSystem.EventRequest("8","1");
            }
        }
        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("108","1");
        }
        LobbyStageData lobbyStageData = new LobbyStageData();
        // The lobby stage is told whether this battle was lost.
        lobbyStageData.isBattleFailed = !battleData.IsWin();
        app.RunWithStage(new LobbyStage(), lobbyStageData);
    }

    private void DoSaveUserInfo()
    {
        // userInfo is committed only once the save promise resolves, so listeners see the saved
        // values.
        new SaveUserInfoCmd(app).Send()
            .Then(v =>
            {
                app.appData.userInfo.commit();
            });
    }

    private void ChangStar(object[] obj)
    {
        // change-star recalculates the dan reward step; on first place, that again runs the star
        // upgrade in CalcDanReward.
        CalcDanReward();
    }
}
