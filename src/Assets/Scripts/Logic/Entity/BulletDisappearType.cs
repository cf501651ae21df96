using System;

/// <summary>
/// 子弹在什么情况下消失, 按位与 ProjectileConfig.BulletDisappearType 比较
/// </summary>
[Flags]
public enum BulletDisappearType
{
    HitRole = 1,     //打中角色
    HitChest = 2,    //打中宝箱
    HitBarrier = 4,  //打中障碍
}
