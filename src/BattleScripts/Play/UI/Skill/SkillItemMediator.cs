/*
 * Drives one skill button bound to a weapon slot. Assigning data subscribes to the slot's weapon
 * changes, and those in turn subscribe to the current weapon's count and cooldown changes. This
 * keeps the icon, count label and cooldown mask current. A click that passes the battle, weapon
 * and status checks queues a precast, a cast and a spasticity order for the weapon's current skill
 * on the player, in that order, and records the use.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 技能按钮管理器
/// </summary>
public class SkillItemMediator : BaseMediator
{
    #region 数据
    // 战斗数据
    private BattleData battleData;
    // 自身显示信息
    private WeaponSlot slotInfo;

    #endregion
    #region ui
    public Button SkillBtns;
    public Image SkillIcon;
    public Image SkillMask;
    public Text Count;
    #endregion
    #region 临时数据
    private Color normalColor;
    private Color disabledColor;
    /// <summary>
    /// The weapon whose count and cooldown events are currently subscribed, kept so they can be
    /// dropped when the slot switches weapon.
    /// </summary>
    private WeaponInfo selfWeaponInfo;
    private RoleStatusComponent statusComponent;
    private WeaponComponent weaponComponent;
    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    public override IPromise DoInit()
    {
        this.battleData = (this.stageData as BattleData);
        this.normalColor = SkillBtns.colors.normalColor;
        this.disabledColor = SkillBtns.colors.disabledColor;
        app.touchSystem.Regist(SkillBtns, OnSkillClick);
        this.statusComponent = this.battleData.playerInfo.GetComponent<RoleStatusComponent>();
        this.weaponComponent = this.battleData.playerInfo.GetComponent<WeaponComponent>();
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    public void OnSkillClick()
    {
        if (battleData.state != GameState.Fight)
        {
            return;
        }
        // An empty slot has nothing to cast.
        if (this.slotInfo.weaponInfo == null)
        {
            return;
        }
        if (!this.slotInfo.weaponInfo.CanUse())
        {
            return;
        }
        if (statusComponent.isCanCastSkill())
        {
            // Unless isFangun holds for this weapon, it becomes the shown weapon and is committed
            // before the orders are queued.
            if (!this.weaponComponent.isFangun(this.slotInfo.weaponInfo))
            {
                weaponComponent.ChangeShowWeapon(this.slotInfo.weaponInfo);
                weaponComponent.commit();
            }
            UsePrecast();
            UseCast();
            UseSpasticity();

            // Guide step that fires only while closeIndex is below 2: it sends an event once and
            // raises the index so the step does not repeat.
            if (app.appData.guideData.closeIndex < 2)
            {
                app.cpsSystem.EventRequest("2", "1");
                app.appData.guideData.closeIndex = 2;
                app.appData.guideData.commit();
            }
        }
    }

    public WeaponSlot data
    {
        set
        {
            // Drops the previous slot's subscription so a rebound button does not react to two
            // slots.
            if (slotInfo != null)
            {
                unregist(slotInfo, "weapon-change", OnWeaponChange);
            }
            slotInfo = value;
            regist(slotInfo, "weapon-change", OnWeaponChange);
            // Calls both handlers directly so the button shows the new slot without waiting for an
            // event.
            OnWeaponChange(null);
            OnChangeCdChange(null);
        }
    }

    private void OnWeaponChange(object[] obj)
    {
        // An empty slot shows the default sprite and hides the count.
        if (this.slotInfo.weaponInfo == null)
        {
            SkillIcon.sprite = app.assetSystem.LoadBattleSpriteAsset("anniuda");
            OnWeaponCountChange(null);
            return;
        }
        if (this.selfWeaponInfo != null)
        {
            unregist(selfWeaponInfo, "count-change", OnWeaponCountChange);
            unregist(selfWeaponInfo, "cd-change", OnChangeCdChange);
        }
        this.selfWeaponInfo = this.slotInfo.weaponInfo;
        if (selfWeaponInfo != null)
        {
            regist(this.selfWeaponInfo, "count-change", OnWeaponCountChange);
            regist(this.selfWeaponInfo, "cd-change", OnChangeCdChange);
        }
        SkillIcon.sprite = this.app.assetSystem.LoadWeaponIconAsset(this.slotInfo.weaponInfo.itemInfo.config.Icon);
        OnWeaponCountChange(null);
    }

    private void OnWeaponCountChange(object[] obj)
    {
        if (this.slotInfo.weaponInfo == null)
        {
            Count.gameObject.SetActive(false);
            return;
        }
        // Knife and Roll weapons never show a count.
        Count.gameObject.SetActive(!(this.slotInfo.weaponInfo.itemInfo.config.WeaponType == WeaponType.Knife || this.slotInfo.weaponInfo.itemInfo.config.WeaponType == WeaponType.Roll));
        Count.text = this.slotInfo.weaponInfo.Count.ToString();
    }

    private void OnChangeCdChange(object[] obj)
    {
        if (this.slotInfo.weaponInfo != null)
        {
            // Shows the fraction of cooldown remaining: CD 1.5 of MaxCd 3 fills half the mask, and
            // negative values clamp to 0.
            SkillMask.fillAmount = Mathf.Max(0, this.slotInfo.weaponInfo.CD / this.slotInfo.weaponInfo.MaxCd);
            return;
        }
        SkillMask.fillAmount = 0;
    }

    private void UsePrecast()
    {
        // Each Use method takes the player's order of its type, clears it, and fills in the
        // weapon, the skill and that phase's duration from the skill config. It then adds the
        // order to the player.
        PreCastOrder order = battleData.playerInfo.GetOrder<PreCastOrder>();
        order.clear();
        order.weaponInfo = slotInfo.weaponInfo;
        order.skill = slotInfo.weaponInfo.currentSkill;
        order.duration = slotInfo.weaponInfo.currentSkill.skillConfig.PreCastTime;
        battleData.playerInfo.AddOrder(order);
    }

    private void UseCast()
    {
        CastOrder order = battleData.playerInfo.GetOrder<CastOrder>();
        order.clear();
        order.weaponInfo = slotInfo.weaponInfo;
        order.skill = slotInfo.weaponInfo.currentSkill;
        order.duration = slotInfo.weaponInfo.currentSkill.skillConfig.CastTime;
        battleData.playerInfo.AddOrder(order);

        // Keeps a per-battle tally of casts by skill id; the first cast of a skill adds its key
        // with 1.
        if (battleData.skillUserCount.ContainsKey(order.skill.id))
        {
            battleData.skillUserCount[order.skill.id] += 1;
        }
        else
        {
            battleData.skillUserCount.Add(order.skill.id, 1);
        }
    }

    private void UseSpasticity()
    {
        SpasticityOrder order = battleData.playerInfo.GetOrder<SpasticityOrder>();
        order.clear();
        order.weaponInfo = slotInfo.weaponInfo;
        order.skill = slotInfo.weaponInfo.currentSkill;
        order.duration = slotInfo.weaponInfo.currentSkill.skillConfig.SpasticityTime;
        battleData.playerInfo.AddOrder(order);
    }
}
