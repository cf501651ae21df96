/*
 * Search area data whose GetRange and GetAngle scale linearly from level 1, e.g. Range 5, LVRange
 * 0.5 at level 3 gives 5 + 0.5 * 2 = 6.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class SearchConfig
{
    public int ID;
    public FindRangeType Type;
    public float Range;
    public float LVRange;
    public float Angle;
    public float LVAngle;

    public float GetRange(int lv)
    {
        return Range + LVRange * (lv - 1);
    }

    public float GetAngle(int lv)
    {
        return Angle + LVAngle * (lv - 1);
    }
}
