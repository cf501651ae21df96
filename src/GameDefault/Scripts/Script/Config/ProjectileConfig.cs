/*
 * Serializable projectile definition: resource and effect names, Speed, RotateAngle, Time and
 * MaxLength floats, Pos and MoveType enums, and integer ProjectileType, BulletDisappearType and
 * Pool values.
 */
using UnityEngine;
using System;

[Serializable]
public class ProjectileConfig
{
    public string ID;
    public string Name;
    public int ProjectileType;
    public ProjectilePosType Pos;
    public string Res;
    public string FX;
    public string SFX;
    public string BlastFX;
    public float Speed;
    public float RotateAngle;
    public float Time;
    public MoveType MoveType;
    public float MaxLength;
    public int BulletDisappearType;
    public int Pool;
}
