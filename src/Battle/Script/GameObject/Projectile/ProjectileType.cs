/*
 * Integer codes for projectile kinds; each inline comment names its kind.
 */
using UnityEngine;

public class ProjectileType 
    {
    public const int bullet = 1;//炮弹
    public const int warn = 2;//预警范围
    public const int time_bullet = 3;//预警倒计时
} 
