/*
 * Runs the weapon choice panel. When the weapon component raises set-select-weapon with a list of
 * offers, up to three are shown, with a mask on weapons the player does not own. Picking an owned
 * offer adds the weapon, hides the panel, spends one skill count and requests new offers while
 * counts remain. The ad button trades a later video for full health in normal battles, or for
 * double damage otherwise. The panel and the ad button hide when the game ends with the player as
 * the winner.
 */
using RSG;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 技能选择
/// </summary>
public class SkillChooseMediator : BaseMediator
{
    #region UI
    public Image SkillChooseBack;
    public List<Image> WeaponIcons;
    public List<Text> WeaponNames;
    public List<GameObject> UnlockMask;
    #endregion

    #region 数据
    // 战斗数据
    private BattleData battleData;
    private WeaponComponent weaponComponent;
    #endregion

    #region 临时数据
    /// <summary>
    /// The offers last shown; indexes 0 to 2 match the three buttons.
    /// </summary>
    private List<SelectWeaponInfo> selectWeaponInfos;
    #endregion

    [SerializeField] private List<Button> buttons;
    [SerializeField] private Button BtnAd;
    [SerializeField] private Button BtnHelp;
    [SerializeField] private GameObject Help;
    [SerializeField] private Text HelpTxt;
    [SerializeField] private Text SkillCount;
    private CurrentAttributeComponent currentAttributeComponent;

    public override IPromise DoInit()
    {
        this.battleData = (this.stageData as BattleData);
        this.weaponComponent = this.battleData.playerInfo.GetComponent<WeaponComponent>();
        regist(this.weaponComponent, "set-select-weapon", this.OnSetSelectWeapon);

        app.touchSystem.Regist(buttons[0], this.ClickBtn0);
        app.touchSystem.Regist(buttons[1], this.ClickBtn1);
        app.touchSystem.Regist(buttons[2], this.ClickBtn2);
        app.touchSystem.Regist(BtnAd, OnAdClick);
        app.touchSystem.Regist(BtnHelp, ClickHelp);
        currentAttributeComponent = battleData.playerInfo.GetComponent<CurrentAttributeComponent>();
        regist(currentAttributeComponent, "skill-count-changed", OnSkillCountChanged);
        regist(battleData, "state-change", this.OnGameStateChange);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        OnSkillCountChanged(null);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Counterpart of the registration made in DoInit.
        unregist(currentAttributeComponent, "skill-count-changed", OnSkillCountChanged);
        return base.DoStop();
    }

    private void OnSkillCountChanged(object[] obj)
    {
        SkillCount.text = currentAttributeComponent.SkillCount.ToString();
    }

    private void ClickBtn0()
    {
        this.selectSkill(0);
    }

    private void ClickBtn1()
    {
        this.selectSkill(1);
    }

    private void ClickBtn2()
    {
        this.selectSkill(2);
    }

    private void ClickHelp()
    {
        Help.SetActive(!Help.activeSelf);
    }

    private void OnAdClick()
    {
        BtnAd.gameObject.SetActive(false);
        // Marks the reward as taken in advance.
        battleData.advanceConsume = 1;
        if (battleData.battleType == BattleType.Normal)
        {
            app.tipsSystem.Show("获得100%血量，战斗结束补看视频");

            app.cpsSystem.EventRequest("911002", "1");

            // The skills of item 11008 are applied to the player at once through UseSkill.
            UseSkill(11008);
        }
        else
        {
            app.tipsSystem.Show("获得伤害翻倍,战斗结束补看视频");

            app.cpsSystem.EventRequest("911001", "1");

            battleData.isDoubleDamage = true;
        }
    }

    private void UseSkill(int skillId)
    {
        // Creates an item for skillId only to initialise its skills. It then queues one
        // InstantOrder per skill through AddAction rather than AddOrder.
        ItemInfo item = ItemUtils.CreateItem(app, skillId, 1, 1, 0);
        SkillUtils.InitItemSkills(app, item);
        SkillComponent sk = item.GetComponent<SkillComponent>();
        for (int i = 0; i < sk.skills.Count; i++)
        {
            InstantOrder order = battleData.playerInfo.GetOrder<InstantOrder>();
            order.clear();
            order.skill = sk.skills[i];

            battleData.playerInfo.AddAction(order);
        }
    }

    private void selectSkill(int index)
    {
        WeaponComponent weaponComponent = battleData.playerInfo.GetComponent<WeaponComponent>();
        // A locked offer shows the unlock tip, whose level is the ID minus 10000, so 10003 asks
        // for level 3.
        if (weaponComponent.GetWeaponById(this.selectWeaponInfos[index].weapenConfig.ID) == null)
        {
            app.tipsSystem.ShowInbattle(string.Format("合成{0}级武器解锁", this.selectWeaponInfos[index].weapenConfig.ID - 10000));
            return;
        }
        // isWeapenFull decides for this weapon ID whether there is room.
        if (weaponComponent.isWeapenFull(this.selectWeaponInfos[index].weapenConfig.ID))
        {
            app.tipsSystem.Show("已达容量上限");
            return;
        }
        if (app.appData.guideData.isInStep(3))
        {
            app.cpsSystem.EventRequest("15", "1");
            app.appData.guideData.closeIndex = 3;
            app.appData.guideData.commit();
        }

        battleData.ChooseSKillCount++;

        // OnlyKnife is 1 only when the current weapon is a knife and no slot holds a non-knife
        // weapon. It is computed before the new weapon is added.
        if (weaponComponent.CurrentWeapon.itemInfo.config.WeaponType == WeaponType.Knife)
        {
            battleData.OnlyKnife = 1;
            for (int i = 0; i < weaponComponent.slots.Count; i++)
            {
                if (weaponComponent.slots[i].weaponInfo != null && weaponComponent.slots[i].weaponInfo.itemInfo.config.WeaponType != WeaponType.Knife)
                {
                    battleData.OnlyKnife = 0;
                    break;
                }
            }
        }

        new AddWeaponCmd(this.app).Send(battleData.playerInfo, this.selectWeaponInfos[index].weapenConfig.ID);
        // Hiding comes before the new offers are requested. If that request raises
        // set-select-weapon, OnSetSelectWeapon accepts it instead of returning early on an open
        // panel.
        hide();

        battleData.playerInfo.GetComponent<CurrentAttributeComponent>().SkillCount--;

        // The count is decremented and then checked, so spending the last count closes the panel
        // without new offers.
        if (battleData.playerInfo.GetComponent<CurrentAttributeComponent>().SkillCount > 0)
        {
            new GetSelectWeaponsCmd(this.app).Send(battleData.playerInfo, this.battleData);
        }

        // The attribute component is committed once, after the count is final.
        battleData.playerInfo.GetComponent<CurrentAttributeComponent>().commit();
    }

    private void hide()
    {
        this.SkillChooseBack.gameObject.SetActive(false);
    }

    private void OnSetSelectWeapon(object[] obj)
    {
        // An offer that arrives while the panel is open is dropped, so the current choice is not
        // replaced.
        if (this.SkillChooseBack.gameObject.activeSelf)
        {
            return;
        }
        this.selectWeaponInfos = (obj[0] as List<SelectWeaponInfo>);
        int count = this.selectWeaponInfos.Count;
        // Always walks three buttons: entries past the third are ignored, and buttons without an
        // entry are hidden.
        for (int i = 0; i < 3; i++)
        {
            if (i < count)
            {
                this.WeaponIcons[i].sprite = this.app.assetSystem.LoadWeaponIconAsset(this.selectWeaponInfos[i].weapenConfig.Icon);
                this.WeaponNames[i].text = this.selectWeaponInfos[i].weapenConfig.Name;
                WeaponComponent wc = battleData.playerInfo.GetComponent<WeaponComponent>();
                this.UnlockMask[i].SetActive(wc.GetWeaponById(this.selectWeaponInfos[i].weapenConfig.ID) == null);
            }
            this.buttons[i].gameObject.SetActive(i < count);
        }
        // An empty list leaves the panel closed.
        if (count > 0)
        {
            show();
        }
    }

    private void show()
    {
        this.SkillChooseBack.gameObject.SetActive(true);
        // Opening the panel raises guideIndex to 3 if it is lower.
        if (app.appData.guideData.guideIndex < 3)
        {
            app.appData.guideData.guideIndex = 3;
            app.appData.guideData.commit();
        }
    }

    /// <summary>
    /// 战斗结束处理
    /// </summary>
    private void OnGameStateChange(object[] obj)
    {
        if (battleData.state == GameState.GameOver)
        {
            BaseEntity winPlayer = battleData.entityComponent.GetWinPlayer();
            if (battleData.IsPlayer(winPlayer))
            {
                BtnAd.gameObject.SetActive(false);
                hide();
            }
        }
    }
}
