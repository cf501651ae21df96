/*
 * Serializable item table row plus a small spawn record. ItemConfig stores display, type, price,
 * reward and weapon entry fields and implements IWeight through WeaponWeight; PropSpawnConfig is a
 * plain class pairing an Id with a SpawnTime.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
/// <summary>
/// 道具表配置
/// </summary>
[Serializable]
public class ItemConfig : IWeight
{   
    /// <summary>
    /// 特殊道具使用武器类型，为了方便查询
    /// </summary>
    public const int WEAPON_START_COUNT = 10000;

    public int ID;
    public string Name;
    public string Icon;
    public string Res;
    public string Desc;
    public string DropDesc;
    public ItemType Type;//	类型	武器类型	品质标识	材质标识
    public EquipType EquipType;
    public WeaponType WeaponType;
    public int Quality;
    public MotionType MotionType;

    public int MergeType;//互斥类型


    public int InitBullet;//初始子弹/道具效果
    public int LimitBullet;
    public CurrencyType CurrencyType;
    public int Price;//道具道具使用价格
    public int BoxAnim;

    /// <summary>
    /// 武器词条ids
    /// </summary>
    public List<string> Original;

    /// <summary>
    /// 武器词条ids
    /// </summary>
    public List<string> Randoms;

    public List<int> OriginalLevels;

    public List<int> Param;//词条能量值

    public int RewardDiamond;

    public string ProduceGold;

    public int Diamond;

    public string Gold;

    public int WeaponWeight;

    /// <summary>
    /// Weight has no storage of its own: it reads and writes WeaponWeight, so the serialized
    /// WeaponWeight is what any IWeight consumer sees.
    /// </summary>
    public int Weight { get => WeaponWeight; set => WeaponWeight = value; }


    /// <summary>
    /// True only for PassiveSkill_1, PassiveSkill_2 and PassiveSkill_3; every other WeaponType
    /// value returns false.
    /// </summary>
    public bool IsPassiveWeapon()
    {
        return WeaponType == WeaponType.PassiveSkill_1 || WeaponType == WeaponType.PassiveSkill_2
            || WeaponType == WeaponType.PassiveSkill_3;
    }
}

public class PropSpawnConfig {
    public int Id;
    public float SpawnTime;
}
