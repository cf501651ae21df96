/*
 * Holds an entity's numeric stats as BaseFloatAttribute objects, plus one WeaponAttributeInfo per
 * WeaponType, and derives combined values and per-weapon skill numbers from them. Both
 * constructors go through CreateAttrinbuts, which fills the attributes list in a fixed order. The
 * copy constructor and GetAddTips pair the entries of two instances by their index in that list.
 * Derived getters multiply a base attribute by one plus its rate attribute. The skill helpers add
 * the weapon's entries to, or scale by them, the starting values the caller passes in.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;
using UnityEngine;


[Serializable]
public class AttributeComponent : IComp
{
    public BaseFloatAttribute maxHp;
    public BaseFloatAttribute maxHpRate;

    public BaseFloatAttribute attack;
    public BaseFloatAttribute attackRate;

    public BaseFloatAttribute attackSpeed;
    public BaseFloatAttribute attackSpeedRate;

    public BaseFloatAttribute critical;
    public BaseFloatAttribute criticalDamage;

    public BaseFloatAttribute dodge;

    public BaseFloatAttribute moveSpeed;
    public BaseFloatAttribute moveSpeedRate;

    public BaseFloatAttribute cure;

    public BaseFloatAttribute lifeSteal;

    public BaseFloatAttribute guard;
    public BaseFloatAttribute guardIncrease;

    public BaseFloatAttribute damageAdd;
    public BaseFloatAttribute damageReduce;

    public BaseFloatAttribute thorns;
    public BaseFloatAttribute rotateSpeed;
    public BaseFloatAttribute rotateSpeedRate;

    /// <summary>
    /// Every attribute made by AddAttrinbute, in creation order. That order, not the order the
    /// fields are declared in, defines the index used when two instances are copied or compared.
    /// </summary>
    [NonSerialized]
    public List<BaseFloatAttribute> attributes = new List<BaseFloatAttribute>();
    /// <summary>
    /// CreateAttrinbuts fills this with one entry per WeaponType value, so a lookup with any
    /// defined WeaponType finds an entry.
    /// </summary>
    public Dictionary<WeaponType, WeaponAttributeInfo> attributeByWeapon = new Dictionary<WeaponType, WeaponAttributeInfo>();

    public AttributeComponent()
    {
        CreateAttrinbuts();
    }

    /// <summary>
    /// The order of these calls fixes each attribute's index in attributes. Reordering stays
    /// consistent only because both instances being paired are built by this same method.
    /// </summary>
    private void CreateAttrinbuts()
    {
        maxHp = AddAttrinbute((int)AttributeType.MAX_HP, ADDITIONAL_TYPE.基础属性, true);
        maxHpRate = AddAttrinbute((int)AttributeType.MAX_HP_RATE, ADDITIONAL_TYPE.加成属性, true);
        attack = AddAttrinbute((int)AttributeType.ATTACK, ADDITIONAL_TYPE.基础属性, true);
        attackRate = AddAttrinbute((int)AttributeType.ATTACK_RATE, ADDITIONAL_TYPE.加成属性, true);
        attackSpeed = AddAttrinbute((int)AttributeType.ATTACK_SPEED, ADDITIONAL_TYPE.基础属性);
        attackSpeedRate = AddAttrinbute((int)AttributeType.ATTACK_SPEED_RATE, ADDITIONAL_TYPE.加成属性, true);
        moveSpeed = AddAttrinbute((int)AttributeType.MOVE_SPEED, ADDITIONAL_TYPE.基础属性);
        moveSpeedRate = AddAttrinbute((int)AttributeType.MOVE_SPEED_RATE, ADDITIONAL_TYPE.加成属性, true);
        critical = AddAttrinbute((int)AttributeType.CRITICAL, ADDITIONAL_TYPE.加成属性, true);
        criticalDamage = AddAttrinbute((int)AttributeType.CRITICAL_DAMAGE, ADDITIONAL_TYPE.加成属性);
        dodge = AddAttrinbute((int)AttributeType.DODGE, ADDITIONAL_TYPE.加成属性, true);
        guard = AddAttrinbute((int)AttributeType.GUARD, ADDITIONAL_TYPE.加成属性, true);
        cure = AddAttrinbute((int)AttributeType.CURE, ADDITIONAL_TYPE.基础属性, true);
        lifeSteal = AddAttrinbute((int)AttributeType.LIFE_STEAL, ADDITIONAL_TYPE.加成属性, true);
        damageAdd = AddAttrinbute((int)AttributeType.DAMAGE_ADD, ADDITIONAL_TYPE.加成属性, true);
        thorns = AddAttrinbute((int)AttributeType.THORNS, ADDITIONAL_TYPE.加成属性);
        damageReduce = AddAttrinbute((int)AttributeType.DAMAGE_REDUCE, ADDITIONAL_TYPE.加成属性);
        rotateSpeed = AddAttrinbute((int)AttributeType.ROTATE_SPEED, ADDITIONAL_TYPE.基础属性);
        rotateSpeedRate = AddAttrinbute((int)AttributeType.ROTATE_SPEED_RATE, ADDITIONAL_TYPE.加成属性, false);

        foreach (WeaponType item in Enum.GetValues(typeof(WeaponType)))
        {
            WeaponAttributeInfo weaponAttributeInfo = new WeaponAttributeInfo(item);
            attributeByWeapon.Add(item, weaponAttributeInfo);
        }
        // These skillValue defaults are set on every new instance before the copy constructor's
        // SetData runs.
        criticalDamage.skillValue = 200;
        rotateSpeed.skillValue = 1;
    }

    public AttributeComponent(AttributeComponent attributeComponent)
    {
        CreateAttrinbuts();

        // The copy is done index by index, so it relies on the source having the same count and
        // order of attributes, which its own CreateAttrinbuts call gives it.
        for (int i = 0; i < attributes.Count; i++)
        {
            attributes[i].SetData(attributeComponent.attributes[i]);
        }
        foreach (WeaponType item in Enum.GetValues(typeof(WeaponType)))
        {
            attributeByWeapon[item].setData(attributeComponent.attributeByWeapon[item]);
        }
    }

    /// <summary>
    /// The int argument is the AttributeType value. The ADDITIONAL_TYPE is passed on as an int with
    /// the show flag, and the new attribute is appended to attributes before it is returned to its
    /// field.
    /// </summary>
    BaseFloatAttribute AddAttrinbute(int icon, ADDITIONAL_TYPE type, bool show = false)
    {
        BaseFloatAttribute attribute = new BaseFloatAttribute(icon, (int)type, show);
        attributes.Add(attribute);
        return attribute;
    }

    //攻击力加成
    public float attackValue
    {
        get
        {
            // Computed fresh on each read: attack.value 50 with attackRate.value 0.2 gives 50 *
            // 1.2 = 60.
            return attack.value * (1 + attackRate.value);
        }
    }

    /// <summary>
    /// Caches the last result of the getter below and is refreshed only when that getter is read;
    /// the move, rotate and max-hp fields follow the same pattern.
    /// </summary>
    public float _attackSpeedValue;
    //攻击速度
    public float attackSpeedValue
    {
        get
        {
            _attackSpeedValue = attackSpeed.value * (1 + attackSpeedRate.value);
            return _attackSpeedValue;
        }
    }

    public float _moveSpeedValue;
    //移动速度
    public float moveSpeedValue
    {
        get
        {
 
            _moveSpeedValue = moveSpeed.value * (1 + moveSpeedRate.value);
            return _moveSpeedValue;
        }
    }

    public float _rotateSpeedValue;
    //旋转速度
    public float rotateSpeedValue
    {
        get
        {
            _rotateSpeedValue = rotateSpeed.value * (1 + rotateSpeedRate.value);
            return _rotateSpeedValue;
        }
    }
    
    public float _maxHpValue;
    public float maxHpValue
    {
        get
        {
            _maxHpValue = maxHp.value * (1 + maxHpRate.value);
            return _maxHpValue;
        }
    }

    //技能范围
    public float GetSKillRange(WeaponType weaponType, float InitRange)
    {
        // Adds the weapon's range bonus to the caller's starting range. GetSKillBulletCount and
        // GetSKillTrace add to their inputs the same way, and the int count is widened to float.
        return InitRange + attributeByWeapon[weaponType].range.value;
    }

    public float GetSKillBulletCount(WeaponType weaponType, int bulletCount)
    {
        return bulletCount + attributeByWeapon[weaponType].bulletCount.value;
    }

    public float GetSKillTrace(WeaponType weaponType, float RotateAngle)
    {
        return RotateAngle + attributeByWeapon[weaponType].trace.value;
    }

    public float GetSKillAppearRate(WeaponType weaponType)
    {
        return attributeByWeapon[weaponType].rate.value;
    }

    /// <summary>
    /// Any positive value in the weapon's first entry counts as true.
    /// </summary>
    public bool IsSKillMustAppear(WeaponType weaponType)
    {
        return attributeByWeapon[weaponType].first.value > 0;
    }

    public float GetSKillCD(WeaponType weaponType, float InitCd)
    {
        // Scales the cooldown as a percentage: InitCd 2 with attackSpeedValue 20 and weapon speed
        // 0 gives 2 * 120 / 100 = 2.4.
        return InitCd * (100 + attackSpeedValue + attributeByWeapon[weaponType].speed.value) / 100;
    }

    internal void Clean()
    {
    }

    /// <summary>
    /// One localized line is produced per attribute whose value differs, using the difference
    /// argument minus this (10 to 15 gives 5, and a drop gives a negative amount). The weapon
    /// entries then append their own lines.
    /// </summary>
    internal List<string> GetAddTips(AttributeComponent attributeComponent)
    {
        List<string> result = new List<string>();
        for (int i = 0; i < attributes.Count; i++)
        {
            if (attributeComponent.attributes[i].value != attributes[i].value)
            {
                result.Add($"{AppData.GetLangStr(attributes[i].GetNameKey())}提升{attributes[i].GetNoNameString(attributeComponent.attributes[i].value - attributes[i].value)}");
            }
        }
        foreach (WeaponType item in Enum.GetValues(typeof(WeaponType)))
        {
            var list = attributeByWeapon[item].GetAddTips(attributeComponent.attributeByWeapon[item]);
            result.AddRange(list);
        }
        return result;
    }
}
