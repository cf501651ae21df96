/*
 * Serializable skill definition covering cooldown, ammo, cast type and charge, indicator and
 * search, precast, cast and spasticity timings with their motions, integer interrupt and rotate
 * settings, hit times, effects and level cap. Weight wraps a private field to satisfy IWeight, and
 * Actions sits beside the nested ActionValues lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SkillConfig : IWeight
{
    public string ID;
    public string Name;
    public string Des;
    public string Icon;
    public float CD;
    public int Ammo;
    public SkillType SkillType;
    public string NextStepId;
    public CastType CastType;
    public float ChargeTime;
    public IndicateType Indicate;
    public float IndicateRange;
    public int SearchRule;
    public float SpeedRate;
    public float PreCastTime;
    public MotionState PrecastMotion;
    public float CastTime;
    public MotionState CastMotion;
    public int PreCastInterrupt;
    public int CastInterrupt;
    public int PrecastRotate;
    public int CastRotate;
    public List<float> HitTimes;
    public float SpasticityTime;
    public MotionState SpasticityMotion;
    public List<string> PreCastEffects;
    /// <summary>
    /// Nested list: each outer entry is its own list of strings, unlike the flat PreCastEffects
    /// list.
    /// </summary>
    public List<List<string>> Effects;
    public int MaxLevel;
    int weight;
    public int Weight
    {
        get => weight;
        set => weight = value;
    }

    //技能行为类型
    public List<ActionType> Actions;
    //行为参数 
    //弹道类型行为：弹道时间 0：位移时间
    //弹道偏移跟步骤
    public List<List<float>> ActionValues;
}
