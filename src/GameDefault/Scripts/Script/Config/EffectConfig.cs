/*
 * Serializable effect definition: Target is an int, Type, ValueType and Motion are enums,
 * BaseValue and LvUpValue are floats, and Buff is a list of strings.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class EffectConfig
{  
    public string ID;
    public int Target;
    public EffectType Type;
    public float BaseValue;
    public float LvUpValue;
    public EffectValueType ValueType;
    public List<string> Buff;
    public MotionState Motion;
    public string Fx;
    public string Projectile;
    public string Param;
    public string Des;
}
