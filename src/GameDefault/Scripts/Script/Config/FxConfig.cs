/*
 * Serializable effect asset row: a Path string, position, type and move enums, StartTime and
 * Duration floats and a Pool integer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class FxConfig
{
    public string ID;
    public string Path;
    public ProjectilePosType Pos;
    public FXType Type;
    public MoveType MoveType;
    public float StartTime;
    public float Duration;
    public int Pool;
}
