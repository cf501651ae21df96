/// <summary>
/// 弹道/特效的挂点
/// </summary>
public enum ProjectilePosType
{
    Foot = 1,
    Head = 2,
    body = 3,
    LeftGunPos = 4,
    RightGunPos = 5,
}
