/*
 * Shows a world-space charge bar on a role. At init, ChargeBarSystem adds the ChargeBarMediator
 * found on the WorldCanvas object; its update hooks do nothing. Each ChargeBarItemMediator is
 * bound to a role through roleEntity and subscribes to that role's position, charge and
 * shown-weapon events. It follows the role, fills with charge progress, and hides itself when the
 * current skill has no charge time. DoStop clears the role and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChargeBarSystem : BaseSystem, UpdateAble {

    public override RSG.IPromise DoInit()
    {
        // Requires a scene object named WorldCanvas that carries a ChargeBarMediator.
        ChargeBarMediator chargeBarMediator = GameObject.Find("WorldCanvas").GetComponent<ChargeBarMediator>();
        AddMediator(chargeBarMediator);

        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    public void frameUpdate(float delta)
    {
    }

    public void secondUpdate()
    {
    }
}


public class ChargeBarItemMediator : WorldElement
{
    public Image Bar;

    private BattleData battleData;


    private MoveComponent moveComponent;
    private WeaponComponent weaponComponent;
    private BattleEntity _roleEntity;

    public BattleEntity roleEntity {
        get {
            return _roleEntity;
        }
        set {
            // The getter is read here, so unsubscribing runs only when a role was already bound.
            if (roleEntity != null)
            {
                unregist(moveComponent, "pos-change", OnPosChange);
                unregist(weaponComponent, WeaponComponent.CURRNT_WEAPON_CHARGE_CHANGE, OnCBChange);
                unregist(weaponComponent, WeaponComponent.CHANGE_SHOW_WEAPON, ShowChargeBar);

            }

            _roleEntity = value;

            // The setter needs a non-null role, because components are read from it directly.
            weaponComponent = _roleEntity.GetComponent<WeaponComponent>();
            moveComponent = roleEntity.GetComponent<MoveComponent>();

            regist(moveComponent, "pos-change", OnPosChange);
            regist(weaponComponent, WeaponComponent.CURRNT_WEAPON_CHARGE_CHANGE, OnCBChange);
            regist(weaponComponent, WeaponComponent.CHANGE_SHOW_WEAPON, ShowChargeBar);

            gameObject.SetActive(true);
            owner = moveComponent;
            // Both handlers run once so that position and visibility are correct before any event
            // fires.
            OnPosChange(null);
            ShowChargeBar(null);
        }
    }

    public override RSG.IPromise DoInit()
    {
        battleData = stageData as BattleData;
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        _roleEntity = null;
        gameObject.SetActive(false);
        owner = null;

        return base.DoStop();
    }

    private void OnPosChange(object[] args)
    {

        transform.position = moveComponent.pos;
    }

    private void OnCBChange(object[] args)
    {
        // Fill is the charge time divided by the skill's ChargeTime, clamped to 0..1. With
        // ChargeTime 2, a charge of 0.5 gives 0.25, and a charge of 3 clamps to 1.
        float time = weaponComponent.CurrentWeapon.currentSkill.skillConfig.ChargeTime;
        float curChargeTime = weaponComponent.ChargeTime;
        // When the charge time is not positive, the bar shows full once any charge is recorded and
        // empty otherwise, which also avoids dividing by zero.
        if (time <= 0)
        {
            if (curChargeTime > 0)
            {
                Bar.fillAmount = 1;
            }
            else
            {
                Bar.fillAmount = 0;
            }
            return;
        }
        curChargeTime = Mathf.Clamp(weaponComponent.ChargeTime, 0, time);
        Bar.fillAmount = curChargeTime / time;
    }

    private void ShowChargeBar(object[] args)
    {

        // Events pass the newly shown weapon as the first argument; a null argument array, as from
        // the setter, falls back to the current weapon.
        WeaponInfo weapon = args!=null? args[0] as WeaponInfo: weaponComponent.CurrentWeapon;
        if (weapon.currentSkill.skillConfig.ChargeTime > 0)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

    }

 
}
