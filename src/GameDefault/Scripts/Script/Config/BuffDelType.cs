using System;

/// <summary>
/// buff 的移除时机, 按位组合; 2 表示死亡时移除(BuffComponent.CleanDedBuff)
/// </summary>
[Flags]
public enum BuffDelType
{
    Die = 2,
}
