/// <summary>
/// 主动/被动技能, 被动技能在刷新属性时执行
/// </summary>
public enum CastType
{
    ACTIVE = 1,
    PASSIVE = 2,
}
