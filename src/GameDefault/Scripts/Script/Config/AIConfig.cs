/*
 * Serializable data records for AI tuning: AIConfig groups timing values, rates, integer and float
 * lists and seventeen numbered weapon name strings for one entry, and AIWeaponConfig holds the
 * search, attack and charge floats for one weapon. Neither class has any logic, so every value
 * comes from whatever loads or assigns it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
[Serializable]
public class AIConfig
{ 
    public int Id;
    public List<int> Dan;
    public List<float> AttackTime;
    public List<float> ComboRate;
    public float ChaseTime;
    public float PatrolWaitTime;
    /// <summary>
    /// Weapon_1 to Weapon_17 are plain strings; the class itself does not link them to the
    /// weaponConfig field with the same number.
    /// </summary>
    public string Weapon_1;
    public string Weapon_2;
    public string Weapon_3;
    public string Weapon_4;
    public string Weapon_5;
    public string Weapon_6;
    public string Weapon_7;
    public string Weapon_8;
    public string Weapon_9;
    public string Weapon_10;
    public string Weapon_11;
    public string Weapon_12;
    public string Weapon_13;
    public string Weapon_14;
    public string Weapon_15;
    public string Weapon_16;
    public string Weapon_17;
    public List<float> SkillTime;
    public float ChangeTarget;
    public float AIFightRate;
    public float FightPlayerRate;
    public float SearchCd;
    public int EatBuffFirst;
    public float EscapeHp;
    public int MustFightCount;
    public List<int> UseHeros;
    public List<int> WeaponList;
    public float WeaponRate;
    public List<int> GearList;
    public int GearCount;
    public List<int> GearQuality;
    public List<int> GearLevel;
    public List<string> Skills;
    public List<int> SkillLevels;
    public int BulletCount;

    /// <summary>
    /// All seventeen weaponConfig fields are marked NonSerialized, so serialized data never fills
    /// them and they stay null until code assigns them.
    /// </summary>
    [NonSerialized]
    public AIWeaponConfig weaponConfig_1;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_2;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_3;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_4;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_5;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_6;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_7;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_8;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_9;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_10;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_11;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_12;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_13;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_14;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_15;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_16;
    [NonSerialized]
    public AIWeaponConfig weaponConfig_17;
    public float EscapeRange;
}

/// <summary>
/// One weapon's AI ranges and charge settings, identified by a string ID rather than an integer.
/// </summary>
[Serializable]
public class AIWeaponConfig
{
    public string ID;
    public float SearchRange;
    public float AttackRange;
    public float ChargeRate;
    public float ChargeTime;
}
