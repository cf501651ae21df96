/*
 * Fire button for the player's current weapon, driven by pointer events or the space key. A press
 * checks that the weapon and the role can act, then queues orders on the player by skill type.
 * Charge, charge_kepp and keep skills queue a pre-cast and start a 0.2 s delay that sets
 * ChargeTime to 0; other skills queue pre-cast, cast and spasticity at once. While ChargeTime is
 * non-negative, Update adds to it, moves to the next skill stage once the stage's ChargeTime
 * passes, and repeats casts for keep skills every MaxCd seconds. Release sets ChargeTime to -1,
 * ends or interrupts the running order by skill type, and queues the follow-up orders. The button
 * also shows the ammo count and a CD fill mask.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PressButtonMediator : BaseMediator, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public Image SkillMask;
    public Text Count;
    private BattleData battleData;
    private WeaponComponent weaponComponent;
    private AttributeComponent attributeComponent;
    private RoleStatusComponent statusComponent;
    private DelayAction delayAction;
    /// <summary>
    /// Time since the last repeat cast of a keep skill; MaxCd is subtracted from it rather than
    /// zeroing it, so leftover time carries over.
    /// </summary>
    private float shotInterval;
    private bool isShoting;

    public bool IsDraging
    {
        get
        {
            return fingerId != int.MinValue;
        }
    }

    /// <summary>
    /// Holds the pressing pointer id, or Space's key code during keyboard fire; int.MinValue means
    /// released.
    /// </summary>
    private int fingerId = int.MinValue;

    public override RSG.IPromise DoInit()
    {
        this.battleData = (BattleData)stageData;
        attributeComponent = battleData.playerInfo.GetComponent<AttributeComponent>();
        weaponComponent = battleData.playerInfo.GetComponent<WeaponComponent>();
        statusComponent = battleData.playerInfo.GetComponent<RoleStatusComponent>();
        regist(weaponComponent, WeaponComponent.CURRNT_WEAPON_CHANGE, OnCurrentWeaponChange);
        return base.DoInit();
    }
    public override RSG.IPromise DoStart()
    {
        // Built once here; it is registered with the update system only while a charge or keep
        // press is held.
        delayAction = new DelayAction(0.2f, OnPointPress);
        OnCurrentWeaponChange(null);
        return base.DoStart();
    }
    public override RSG.IPromise DoStop()
    {
        unregist(weaponComponent, WeaponComponent.CURRNT_WEAPON_CHANGE, OnCurrentWeaponChange);
        return base.DoStop();
    }

    WeaponInfo currentWeapon;

    private void OnCurrentWeaponChange(object[] obj)
    {
        if (currentWeapon != null)
        {
            // Drops the old weapon's listeners so its events no longer drive this button.
            unregist(currentWeapon, "count-change", OnWeapenCountChange);
            unregist(currentWeapon, "cd-change", OnCdChange);
        }
        currentWeapon = weaponComponent.CurrentWeapon;
        regist(currentWeapon, "count-change", OnWeapenCountChange);
        regist(currentWeapon, "cd-change", OnCdChange);
        // overrideSprite swaps the icon but leaves the Image's own sprite set.
        this.GetComponent<Image>().overrideSprite = app.assetSystem.LoadWeaponIconAsset(currentWeapon.itemInfo.config.Icon);
        OnWeapenCountChange(null);
        OnCdChange(null);
    }

    void OnWeapenCountChange(object[] obj)
    {
        // Knives show no count and never trigger the out-of-ammo switch.
        if (currentWeapon.itemInfo.config.WeaponType == WeaponType.Knife)
        {
            Count.text = "";
            return;
        }

        Count.text = currentWeapon.Count.ToString();
        if (currentWeapon.Count <= 0)
        {
            // Releases first, so the held skill is finished on this weapon, then asks
            // WeaponComponent to change weapon.
            ReleaseKey();
            weaponComponent.ChangeWeapon();
            weaponComponent.commit();
        }
    }
    void OnCdChange(object[] obj)
    {
        if (currentWeapon.CD <= 0)
        {
            SkillMask.fillAmount = 0;
            return;
        }

        // Fills by remaining fraction: a CD of 0.5 with MaxCd 2 shows a quarter mask.
        SkillMask.fillAmount = currentWeapon.CD / currentWeapon.MaxCd;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Ignores right and middle mouse ids, and any second pointer while one is held.
        if (eventData.pointerId < -1 || IsDraging)
        {
            return;
        }
        fingerId = eventData.pointerId;

        PressKey();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (fingerId != eventData.pointerId)
        {
            return;
        }
        fingerId = int.MinValue;

        ReleaseKey();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaves fingerId set, so the later pointer up from the same id still clears it;
        // ReleaseKey's isShoting check makes that second release do nothing.
        ReleaseKey();
    }

    private void OnPointPress()
    {
        // Zero switches on the charging branch in Update, which runs only while ChargeTime >= 0.
        weaponComponent.ChargeTime = 0f;
    }

    private void UsePrecast()
    {
        var precast = battleData.playerInfo.GetOrder<PreCastOrder>();
        // Cleared before filling so no field from an earlier use survives.
        precast.clear();
        precast.weaponInfo = currentWeapon;
        precast.skill = currentWeapon.currentSkill;
        precast.duration = currentWeapon.currentSkill.skillConfig.PreCastTime;
        battleData.playerInfo.AddOrder(precast);
    }

    private void UseCast()
    {
        var cast = battleData.playerInfo.GetOrder<CastOrder>();
        cast.clear();
        cast.weaponInfo = currentWeapon;
        cast.skill = currentWeapon.currentSkill;
        cast.duration = currentWeapon.currentSkill.skillConfig.CastTime;
        battleData.playerInfo.AddOrder(cast);

        // 加入当前技能的使用次数
        if (battleData.skillUserCount.ContainsKey(cast.skill.id))
        {
            // Tallies casts per skill id: a known id is incremented, and a new id is added with 1
            // below.
            battleData.skillUserCount[cast.skill.id] += 1;
        }
        else
        {
            battleData.skillUserCount.Add(cast.skill.id, 1);
        }
    }

    private void UseSpasticity()
    {
        var spasticity = battleData.playerInfo.GetOrder<SpasticityOrder>();
        spasticity.clear();
        spasticity.weaponInfo = currentWeapon;
        spasticity.skill = currentWeapon.currentSkill;
        spasticity.duration = currentWeapon.currentSkill.skillConfig.SpasticityTime;
        battleData.playerInfo.AddOrder(spasticity);
    }

    void UseNormalSkill()
    {
        // Only normal skills are gated on the Fight state; charge and keep presses are not checked
        // here.
        if (battleData.state != GameState.Fight)
        {
            return;
        }
        if (app.appData.guideData.isInStep(1))
        {
            app.cpsSystem.EventRequest("1", "1");
            app.appData.guideData.closeIndex = 1;
            app.appData.guideData.guideIndex = 2;
            app.appData.guideData.commit();
        }
        // One tap queues pre-cast, cast and spasticity in that order.
        UsePrecast();
        UseCast();
        UseSpasticity();
    }

    public void Update()
    {
        if (weaponComponent == null)
        {
            return;
        }
        // Release sets -1 to stop this branch. With a stage ChargeTime of 1.0, the 0.2 s delay
        // starts the count, so the stage changes about 1.2 s after the press.
        if (weaponComponent.ChargeTime >= 0)
        {
            weaponComponent.ChargeTime += Time.deltaTime;
            weaponComponent.commit();

            shotInterval += Time.deltaTime;

            // A NextStepId of "0" marks the last stage, so charging continues there without
            // advancing.
            if (weaponComponent.ChargeTime > currentWeapon.currentSkill.skillConfig.ChargeTime && currentWeapon.currentSkill.skillConfig.NextStepId != "0")
            {
                if (app.configData.skillConfigs[currentWeapon.currentSkill.skillConfig.NextStepId].ChargeTime != 0)
                {
                    // If the next stage has its own ChargeTime, only the overflow carries over:
                    // 1.05 against a threshold of 1.0 leaves 0.05. A next stage with ChargeTime 0
                    // keeps the full total.
                    weaponComponent.ChargeTime -= currentWeapon.currentSkill.skillConfig.ChargeTime;
                    weaponComponent.commit();
                }
                currentWeapon.ChangeCurrentSkill(attributeComponent);
            }

            if (currentWeapon.currentSkill.IsKeepSkill() && shotInterval > currentWeapon.MaxCd)
            {
                // Keeps the remainder so repeats average MaxCd: with MaxCd 0.3, an interval of
                // 0.32 leaves 0.02. The interval is used up even when the cast is skipped for lack
                // of ammo or a blocked status.
                shotInterval = shotInterval - currentWeapon.MaxCd;
                if (currentWeapon.Count <= 0 || !statusComponent.isCanChargeCast())
                {
                    return;
                }
                UseCast();
            }
        }

        if (!IsDraging && Input.GetKeyDown(KeyCode.Space))
        {
            // Using Space's key code as the id makes IsDraging block pointer presses while the key
            // is held.
            fingerId = (int)KeyCode.Space;
            PressKey();
        }
        if (IsDraging && Input.GetKeyUp(KeyCode.Space))
        {
            fingerId = int.MinValue;
            ReleaseKey();
        }
    }

    void PressKey()
    {
        // Returns without setting isShoting, so the matching release does nothing.
        if (!currentWeapon.CanUse() || !statusComponent.isCanCastSkill())
        {
            return;
        }
        weaponComponent.ChangeShowWeapon(currentWeapon);
        weaponComponent.commit();

        statusComponent.isShoting = true;

        this.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        if (currentWeapon.currentSkill.skillConfig.SkillType == SkillType.charge)
        {
            // A tap shorter than 0.2 s is released before the delay sets ChargeTime to 0, so no
            // charging takes place.
            delayAction.SetDelay(0.2f);
            app.updateSystem.regist(delayAction);
            UsePrecast();
        }
        else if (currentWeapon.currentSkill.skillConfig.SkillType == SkillType.charge_kepp)
        {
            delayAction.SetDelay(0.2f);
            app.updateSystem.regist(delayAction);
            UsePrecast();
        }
        else if (currentWeapon.currentSkill.skillConfig.SkillType == SkillType.keep)
        {
            delayAction.SetDelay(0.2f);
            app.updateSystem.regist(delayAction);
            UsePrecast(); UseCast();
        }
        else
        {
            UseNormalSkill();
        }
    }

    void ReleaseKey()
    {
        // Guards against a double release, such as pointer exit followed by pointer up, or the
        // out-of-ammo path.
        if (!statusComponent.isShoting)
        {
            return;
        }
        statusComponent.isShoting = false;

        weaponComponent.ChargeTime = -1;
        weaponComponent.commit();

        app.updateSystem.unregist(delayAction);
        this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

        if (currentWeapon.currentSkill.skillConfig.SkillType == SkillType.charge)
        {
            // For charge skills, the running order is interrupted and completed, then cast and
            // spasticity are queued so the charged shot fires on release.
            var order = battleData.playerInfo.GetCurrentOrder();
            if (order != null)
            {
                order.skill.SkillBeInterrupt();
                order.skill.commit();
                order.complete();
            }
            UseCast(); UseSpasticity();
        }
        if (currentWeapon.currentSkill.skillConfig.SkillType == SkillType.keep)
        {
            // For keep skills, the running order is completed and only spasticity follows.
            var order = battleData.playerInfo.GetCurrentOrder();
            if (order != null)
            {
                order.complete();
            }
            UseSpasticity();
        }
        if (currentWeapon.currentSkill.skillConfig.SkillType == SkillType.charge_kepp)
        {
            // For charge_kepp, the skill itself is interrupted without completing an order, and
            // only spasticity is queued.
            currentWeapon.currentSkill.SkillBeInterrupt();
            currentWeapon.currentSkill.commit();
            UseSpasticity();
        }
        // Runs for every skill type after the type-specific steps, so the orders queued above use
        // the stage reached while the button was held.
        currentWeapon.ResetSkill(attributeComponent);

    }
}
