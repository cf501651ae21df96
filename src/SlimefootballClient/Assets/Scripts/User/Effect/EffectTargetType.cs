using System;

/// <summary>
/// 效果作用的目标, 按位与 EffectConfig.Target 比较(同 TargetType 的取值)
/// </summary>
[Flags]
public enum EffectTargetType
{
    Self = 1,
    Enemy = 2,
    Bullet = 4,
    Box = 8,
    ALL = 16,
}
