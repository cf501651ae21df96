/*
 * Serializable buff definition: Type, EffectType, DelOccasion and Occasion are enums, Time, LvTime
 * and Interval are floats, and Effect is a list of strings.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class BuffConfig
{
    public string ID;
    public string Name;
    public string Des;
    public string IconUrl;
    public BuffType Type;
    public BuffEffectType EffectType;
    public BuffDelType DelOccasion;
    public ExecuteTime Occasion;
    public List<string> Effect;
    public float Time;
    public float LvTime;
    public float Interval;
    public string Fx;
    public int SearchRule;
}
