/*
 * Runtime state of one weapon: its item, cooldown, ammo and the active skill in its combo chain.
 * Setters fire change events only on real changes. InitWeapon sets the starting skill and ammo
 * from the owner's attributes, and ChangeCurrentSkill advances the chain and refreshes MaxCd.
 */
using System;
using UnityEngine;

public class WeaponInfo : IData
{
    public const string CONFIG_CHANGE = "config-change";
    private ItemInfo _itemInfo;
    public ItemInfo itemInfo
    {
        get { return _itemInfo; }
        set {
            if (value != _itemInfo)
            {
                _itemInfo = value;
                changeProperty(CONFIG_CHANGE);
            }
        }
    }

    /// <summary>
    /// When true, WeaponComponent.frameUpdate counts CD down to zero.
    /// </summary>
    public bool isUpdateCd = false;

    public const string CD_CHANGE = "cd-change";
    private float _CD;
    public float CD
    {
        get { return _CD; }
        set
        {
            if (value != _CD)
            {
                _CD = value;
                changeProperty(CD_CHANGE);
            }
        }
    }

    public float MaxCd;

    public const string COUNT_CHANGE = "count-change";
    private int _Count;
    public int Count
    {
        get { return _Count; }
        set
        {
            if (value != _Count)
            {
                _Count = value;
                changeProperty(COUNT_CHANGE);
            }
        }
    }
    public int MaxCount;

    public SkillInfo currentSkill { get; private set; }

    /// <summary>
    /// Follows NextStepId to the weapon skill with that ID; a value of "0" ends the chain and
    /// leaves the skill unchanged.
    /// </summary>
    public void ChangeCurrentSkill(AttributeComponent attributeComponent)
    {
        if (currentSkill.skillConfig.NextStepId != "0")
        {
            currentSkill = itemInfo.GetComponent<SkillComponent>().skills.Find(s =>
            {
                return s.skillConfig.ID == currentSkill.skillConfig.NextStepId;
            });
            ResetMaxCd(attributeComponent, currentSkill);
        }
    }

    /// <summary>
    /// Picks the first ACTIVE skill; if there is none, indexing the empty FindAll result throws.
    /// </summary>
    public void ResetSkill(AttributeComponent attributeComponent)
    {
        currentSkill = itemInfo.GetComponent<SkillComponent>().skills.FindAll(s =>
        {
            return s.skillConfig.CastType == CastType.ACTIVE;
        })[0];
        ResetMaxCd(attributeComponent, currentSkill);
    }

    /// <summary>
    /// Passive weapons skip setup. Ammo is InitBullet plus the owner's bulletCount bonus for this
    /// weapon type, truncated to an integer: 30 plus 15 gives Count 45, and with LimitBullet 40
    /// MaxCount is 40 while Count stays 45.
    /// </summary>
    public void InitWeapon(AttributeComponent attributeComponent)
    {
        if (itemInfo.config.IsPassiveWeapon())
            return;
        ResetSkill(attributeComponent);
        WeaponAttributeInfo weaponAttribute = attributeComponent.attributeByWeapon[itemInfo.config.WeaponType];
        Count = (int)(itemInfo.config.InitBullet + weaponAttribute.bulletCount.value);
        MaxCount = Count > itemInfo.config.LimitBullet ? itemInfo.config.LimitBullet : Count;

    }

    public void ResetMaxCd(AttributeComponent attributeComponent, SkillInfo skillInfo)
    {
        this.MaxCd = attributeComponent.GetSKillCD(itemInfo.config.WeaponType, skillInfo.skillConfig.CD);
    }



    public bool HasSkill(SkillInfo skillInfo)
    {
        return itemInfo.GetComponent<SkillComponent>().skills.Contains(skillInfo);
    }


    /// <summary>
    /// Knife and Roll ignore ammo; every weapon also needs CD at or below zero.
    /// </summary>
    public bool CanUse()
    {
        return (itemInfo.config.WeaponType == WeaponType.Knife || itemInfo.config.WeaponType == WeaponType.Roll || Count > 0) && CD <= 0;
    }

}
