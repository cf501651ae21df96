/// <summary>
/// 英雄状态, 存在 RoleInfo.status(int) 里, 界面也直接和数字比较:
/// 0 未解锁, 1 碎片已解锁, 2 可使用, 3 使用中
/// </summary>
public class RoleStatus
{
    public const int NoOpen = 0;
    public const int CanUse = 2;
    public const int Use = 3;
}
