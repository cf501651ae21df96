/*
 * Bundles six per-weapon bonus attributes. Each is created as a base-type BaseFloatAttribute and
 * also kept in attributes in constructor order. setData and GetAddTips pair attributes by position
 * with another instance, so both sides must be built by this constructor, and any new attribute
 * must be added here to keep the lists aligned.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 单种武器的加成属性(子弹数,范围,追踪角度,出现权重,必出,攻速)
/// 数值直接加在武器配置上, 所以都是基础属性
/// </summary>
[Serializable]
public class WeaponAttributeInfo
{
    //图标/多语言(Attri_x)编号, 接在AttributeType之后
    public const int ICON_BULLET_COUNT = 20;
    public const int ICON_RANGE = 21;
    public const int ICON_TRACE = 22;
    public const int ICON_RATE = 23;
    public const int ICON_FIRST = 24;
    public const int ICON_SPEED = 25;

    public WeaponType weaponType;

    public BaseFloatAttribute bulletCount;//子弹数量
    public BaseFloatAttribute range;//攻击范围
    public BaseFloatAttribute trace;//追踪角度
    public BaseFloatAttribute rate;//选择武器时的出现权重
    public BaseFloatAttribute first;//大于0时必定出现
    public BaseFloatAttribute speed;//攻击速度(冷却百分比)

    [NonSerialized]
    public List<BaseFloatAttribute> attributes = new List<BaseFloatAttribute>();

    public WeaponAttributeInfo(WeaponType weaponType)
    {
        this.weaponType = weaponType;
        bulletCount = AddAttrinbute(ICON_BULLET_COUNT, true);
        range = AddAttrinbute(ICON_RANGE, true);
        trace = AddAttrinbute(ICON_TRACE, true);
        // Only rate and first are created with show left false; the other four pass true.
        rate = AddAttrinbute(ICON_RATE);
        first = AddAttrinbute(ICON_FIRST);
        speed = AddAttrinbute(ICON_SPEED, true);
    }

    BaseFloatAttribute AddAttrinbute(int icon, bool show = false)
    {
        BaseFloatAttribute attribute = new BaseFloatAttribute(icon, (int)ADDITIONAL_TYPE.基础属性, show);
        attributes.Add(attribute);
        return attribute;
    }

    public void setData(WeaponAttributeInfo weaponAttributeInfo)
    {
        for (int i = 0; i < attributes.Count; i++)
        {
            // Copies element by element, so the other list must be at least as long as this one.
            attributes[i].SetData(weaponAttributeInfo.attributes[i]);
        }
    }

    //对比新的属性, 返回提升的描述
    public List<string> GetAddTips(WeaponAttributeInfo weaponAttributeInfo)
    {
        List<string> result = new List<string>();
        for (int i = 0; i < attributes.Count; i++)
        {
            // Each attribute whose value differs yields one line with the new value minus the
            // current one: a bullet count going from 3 to 5 passes 2 to GetNoNameString.
            if (weaponAttributeInfo.attributes[i].value != attributes[i].value)
            {
                result.Add($"{AppData.GetLangStr(weaponType.ToString())}{AppData.GetLangStr(attributes[i].GetNameKey())}提升{attributes[i].GetNoNameString(weaponAttributeInfo.attributes[i].value - attributes[i].value)}");
            }
        }
        return result;
    }
}
