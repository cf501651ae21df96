/*
 * Manages a battle entity's weapons in five fixed slots, tracks the equipped weapon and ticks slot
 * switch cooldowns and weapon cooldowns each frame. Pickups go through AddWeapon, which routes
 * each weapon type to a fixed slot index; ChangeWeapon then equips the gun slot if it has ammo, or
 * falls back to the knife slot. Equipping removes the old weapon's skills from the player's
 * SkillComponent and adds the new weapon's skills. Changes are published through changeProperty
 * and commit so listeners can react.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponComponent : IData, IComp
{
    /// <summary>
    /// Backing field for CurrentWeapon; assign through the property so the player's skills and
    /// attributes stay in step.
    /// </summary>
    private WeaponInfo _CurrentWeapon;
    private BattleEntity player;

    /// <summary>
    /// Searched by GetWeaponByType and GetWeaponById; it is independent of the slot contents, which
    /// the other lookups scan.
    /// </summary>
    public List<WeaponInfo> weaponInfos = new List<WeaponInfo>();
    /// <summary>
    /// Five slots are created in the constructor; AddWeapon uses index 0 for Roll, 2 for medipacks
    /// and bombs, 3 for knives and 4 for guns, and ChangeWeapon mirrors the knife into index 1.
    /// </summary>
    public List<WeaponSlot> slots = new List<WeaponSlot>();

    /// <summary>
    /// Returns the first slotted weapon of the given type, skipping empty slots, or null when none
    /// matches.
    /// </summary>
    public WeaponInfo GetWeaponInfoByType(WeaponType weaponType)
    {
        for(int i = 0; i < slots.Count; i++)
        {
            if (slots[i].weaponInfo != null && slots[i].weaponInfo.itemInfo.config.WeaponType == weaponType)
                return slots[i].weaponInfo;
        }
        return null;
    }

    public WeaponInfo GetWeaponByType(WeaponType weaponType)
    {
        for (int i = 0; i < weaponInfos.Count; i++)
        {
            if (weaponInfos[i].itemInfo.config.WeaponType == weaponType)
                return weaponInfos[i];
        }
        return null;
    }

    /// <summary>
    /// Matches by config ID rather than by reference, so any WeaponInfo with the same item ID finds
    /// the slot.
    /// </summary>
    public WeaponSlot GetWeaponSlot(WeaponInfo weaponInfo)
    {
        for (int i = 0; i < slots.Count; i++)
        {
            if (slots[i].weaponInfo != null && slots[i].weaponInfo.itemInfo.config.ID == weaponInfo.itemInfo.config.ID)
                return slots[i];
        }
        return null;
    }

    public WeaponInfo GetWeaponById(int Id)
    {
        for (int i = 0; i < weaponInfos.Count; i++)
        {
            if (weaponInfos[i].itemInfo.config.ID == Id)
                return weaponInfos[i];
        }
        return null;
    }

    /// <summary>
    /// True only when no slot has a positive ChangeCd; frameUpdate does not clamp ChangeCd, so a
    /// slightly negative value also counts as ready.
    /// </summary>
    public bool NotInChangeCd()
    {
        for(int i = 0; i < slots.Count; i++)
        {
            if(slots[i].ChangeCd > 0)
                return false;
        }
        return true;
    }

    /// <summary>
    /// The setter acts only on a real change: it removes each skill of the previous weapon from the
    /// player, adds the new weapon's skills, recomputes the player's attributes, then fires the
    /// weapon-change and show-weapon events in that order.
    /// </summary>
    public WeaponInfo CurrentWeapon {
        get { return _CurrentWeapon; }
        set {
            if(this._CurrentWeapon != value)
            {
                if(_CurrentWeapon != null)
                {
                    SkillComponent skillComponent = player.GetComponent<SkillComponent>();
                    List<SkillInfo> skills = _CurrentWeapon.itemInfo.GetComponent<SkillComponent>().skills;
                    for (int i = 0; i < skills.Count; i++)
                    {
                        skillComponent.removeSkill(skills[i]);
                    }
                }
                _CurrentWeapon = value;
                SkillComponent skillComponent1 = player.GetComponent<SkillComponent>();
                List<SkillInfo> skills1 = _CurrentWeapon.itemInfo.GetComponent<SkillComponent>().skills;
                for (int i = 0; i < skills1.Count; i++)
                {
                    skillComponent1.AddSkill(skills1[i]);
                }
                AttributeUtils.RefreshSingleAttribute(player);
                changeProperty(CURRNT_WEAPON_CHANGE);
                ChangeShowWeapon(_CurrentWeapon);
            }
        }
    }
    public static string CURRNT_WEAPON_CHANGE = "current-weapon-change";
    public void ChangeShowWeapon(WeaponInfo weaponInfo)
    {
        changeProperty(CHANGE_SHOW_WEAPON, weaponInfo);
    }
    public static string CHANGE_SHOW_WEAPON = "change-show-weapon";
    /// <summary>
    /// Starts at -1; the setter fires the charge event only when the value actually changes.
    /// </summary>
    private float _chargeTime = -1;

    public float ChargeTime
    {
        get { return _chargeTime; }
        set {
            if (value != _chargeTime) {
                _chargeTime = value;
                changeProperty(CURRNT_WEAPON_CHARGE_CHANGE);
            }
        }
    }

    public static string CURRNT_WEAPON_CHARGE_CHANGE = "current-weapon-charge-change";
    /// <summary>
    /// Keeps the owning player for skill and attribute updates and pre-creates the five slots that
    /// the index-based methods rely on.
    /// </summary>
    public WeaponComponent(BattleEntity player) {
        this.player = player;
        for (int i = 0; i < 5; i++) 
        {
            slots.Add(new WeaponSlot());
        }
    }

    public const string SET_SELECT_WEAPON = "set-select-weapon";
    /// <summary>
    /// For each slot, lowers ChangeCd while it is positive and, when the slot's weapon has
    /// isUpdateCd set, lowers its CD, committing each changed object.
    /// </summary>
    public void frameUpdate(float delta)
    {
        for (int i = 0; i < slots.Count; i++)
        {
            WeaponSlot weaponSlot3 = slots[i];
            if (weaponSlot3.ChangeCd > 0)
            {
                weaponSlot3.ChangeCd -= delta;
                weaponSlot3.commit();
            }
            WeaponInfo weaponInfo = slots[i].weaponInfo;
            if (weaponInfo != null && weaponInfo.CD > 0 && weaponInfo.isUpdateCd)
            {
                weaponInfo.CD -= delta;
                // CD 0.05 with delta 0.1 would become -0.05, so it is pinned to 0.
                if (weaponInfo.CD < 0)
                    weaponInfo.CD = 0;
                weaponInfo.commit();
            }
        }
    }

    public void secondUpdate()
    {
       
    }

    /// <summary>
    /// Checks the equipped weapon first when its ID matches, otherwise the first slot holding that
    /// ID; full means Count equals LimitBullet exactly, and a weapon that is not found reports not
    /// full.
    /// </summary>
    public bool isWeapenFull(int weaponId)
    {
        if(CurrentWeapon != null && CurrentWeapon.itemInfo.config.ID == weaponId)
        {
            return CurrentWeapon.Count == CurrentWeapon.itemInfo.config.LimitBullet;
        }
        WeaponSlot weaponSlot = slots.Find(s => s.weaponInfo != null &&  s.weaponInfo.itemInfo.config.ID == weaponId);
        return weaponSlot != null && weaponSlot.weaponInfo.Count == weaponSlot.weaponInfo.itemInfo.config.LimitBullet;
    }

    /// <summary>
    /// The type checks run in this order and the first match wins; a weapon matching none of them
    /// is ignored.
    /// </summary>
    public void AddWeapon(WeaponInfo weaponInfo)
    {
        if (isKnife(weaponInfo))
        {
            AddToSlot(weaponInfo, 3);
            return;
        }
        if (isGun(weaponInfo))
        {
            AddToSlot(weaponInfo, 4);
            return;
        }
        if (isAuxiliary(weaponInfo) || isBomb(weaponInfo))
        {
            AddToSlot(weaponInfo, 2);
            return;
        }
        if (isFangun(weaponInfo))
        {
            AddToSlot(weaponInfo, 0);
            return;
        }
    }

    /// <summary>
    /// The same item ID already in the slot tops up ammo: Count 20 plus InitBullet 30 with
    /// LimitBullet 40 gives 50, clamped to 40. Otherwise the incoming weapon replaces the slot's
    /// content and starts at InitBullet.
    /// </summary>
    private void AddToSlot(WeaponInfo weaponInfo, int index)
    {
        if (slots[index].weaponInfo != null && slots[index].weaponInfo.itemInfo.config.ID == weaponInfo.itemInfo.config.ID)
        {
            slots[index].weaponInfo.Count += weaponInfo.itemInfo.config.InitBullet;
            slots[index].weaponInfo.Count = Mathf.Min(slots[index].weaponInfo.Count, weaponInfo.itemInfo.config.LimitBullet);
            slots[index].weaponInfo.commit();
        }
        else
        {
            slots[index].weaponInfo = weaponInfo;
            slots[index].weaponInfo.Count = weaponInfo.itemInfo.config.InitBullet;
            slots[index].weaponInfo.commit();
        }
        slots[index].commit();
    }

    public bool isKnife(WeaponInfo weaponInfo)
    {
        return weaponInfo != null && weaponInfo.itemInfo.config.WeaponType == WeaponType.Knife;
    }

    /// <summary>
    /// Guns are the WeaponType values 2 through 13 inclusive, compared as integers.
    /// </summary>
    public bool isGun(WeaponInfo weaponInfo)
    {
        return weaponInfo != null && (int)weaponInfo.itemInfo.config.WeaponType >= 2 && (int)weaponInfo.itemInfo.config.WeaponType <= 13;
    }

    /// <summary>
    /// Bombs are the WeaponType values 14 and 15.
    /// </summary>
    public bool isBomb(WeaponInfo weaponInfo)
    {
        return weaponInfo != null && (int)weaponInfo.itemInfo.config.WeaponType >= 14 && (int)weaponInfo.itemInfo.config.WeaponType <= 15;
    }

    /// <summary>
    /// Returns the first bomb, in slot order, that still has ammo, or null when there is none.
    /// </summary>
    public WeaponInfo GetBomb()
    {
        for(int i = 0; i < slots.Count; i++)
        {
            WeaponInfo weaponInfo = slots[i].weaponInfo;
            if(weaponInfo!=null && weaponInfo.Count>0 && isBomb(weaponInfo))
            {
                return weaponInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// Slot 0 is where AddWeapon puts Roll weapons; the result may be null.
    /// </summary>
    internal WeaponInfo GetFanGun()
    {
        return slots[0].weaponInfo;
    }
    public bool isAuxiliary(WeaponInfo weaponInfo)
    {
        return weaponInfo != null && weaponInfo.itemInfo.config.WeaponType == WeaponType.MediPack;
    }

    public bool isFangun(WeaponInfo weaponInfo)
    {
        return weaponInfo != null && weaponInfo.itemInfo.config.WeaponType == WeaponType.Roll;
    }

    /// <summary>
    /// With ammo in the gun slot, equips the gun and copies the knife from slot 3 into slot 1;
    /// otherwise clears slots 4 and 1 and equips the knife.
    /// </summary>
    public void ChangeWeapon()
    {
        if (slots[4].weaponInfo != null && slots[4].weaponInfo.Count > 0)
        {
            CurrentWeapon = slots[4].weaponInfo;
            slots[1].weaponInfo = slots[3].weaponInfo;
            slots[1].commit();
        }
        else
        {
            slots[4].weaponInfo = null;
            slots[4].commit();
            slots[1].weaponInfo = null;
            slots[1].commit();
            CurrentWeapon = slots[3].weaponInfo;
        }

        commit();
    }

    /// <summary>
    /// Knife and Roll never spend ammo. Other weapons lose ammo; at zero or below, the weapon's
    /// slot is emptied and the show-weapon event is re-sent with the unchanged CurrentWeapon.
    /// </summary>
    public void UseWeapon(WeaponInfo weaponInfo, int ammo)
    {
        if (weaponInfo.itemInfo.config.WeaponType == WeaponType.Knife || weaponInfo.itemInfo.config.WeaponType == WeaponType.Roll)
            return;
        weaponInfo.Count -= ammo;
        weaponInfo.commit();
        if (weaponInfo.Count <= 0)
        {
            WeaponSlot weaponSlot = GetWeaponSlot(weaponInfo);
            if(weaponSlot != null)
            {
                weaponSlot.weaponInfo = null;
                weaponSlot.commit();
                ChangeShowWeapon(CurrentWeapon);
                commit();
            }
        }
    }

    /// <summary>
    /// True only for an equipped weapon that is not a knife.
    /// </summary>
    public bool HasWeapon()
    {
        if (this.CurrentWeapon != null && CurrentWeapon.itemInfo.config.WeaponType != WeaponType.Knife)
            return true;
        return false;
    }

    /// <summary>
    /// Only forwards the candidate list to listeners through the set-select-weapon event; nothing
    /// is stored.
    /// </summary>
    public void setSelectWeapons(List<SelectWeaponInfo> selectWeapons)
    {
        changeProperty(SET_SELECT_WEAPON, selectWeapons);
    }

    /// <summary>
    /// False as soon as any slot, including slot 1, is empty.
    /// </summary>
    public bool IsWeaponFull()
    {
        bool result = true;
        for(int i=0;i<this.slots.Count;i++)
        {
            if(slots[i].weaponInfo == null)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Expects CurrentWeapon to be set; this method and the two checks below dereference it without
    /// a null test.
    /// </summary>
    public int GetWeaponCount()
    {
        return CurrentWeapon.Count;
    }

    public bool IsKnife()
    {
        return CurrentWeapon.itemInfo.config.WeaponType == WeaponType.Knife;
    }

    public bool IsMediPack()
    {
        return CurrentWeapon.itemInfo.config.WeaponType == WeaponType.MediPack;
    }
}
