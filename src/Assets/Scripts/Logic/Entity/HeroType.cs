using System;

/// <summary>
/// 查找实体时的类型, 按位组合(GetRangeEntity 的 heroType 传 PLAYER|BOX = 3)
/// </summary>
[Flags]
public enum HeroType
{
    PLAYER = 1,  //角色
    BOX = 2,     //宝箱
}
