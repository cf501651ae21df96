/// <summary>
/// 数值工具
/// </summary>
public class MathUtils
{
    /// <summary>
    /// 排行榜相关数值在 gameConfig 中的 ID
    /// </summary>
    public enum ValueConfigKey
    {
        RandIntervalAlll = 110,      //离线补算的最大刷新次数
        RandInterTime = 111,         //AI 排行刷新间隔（秒）
        RankRewardIntervalTime = 112, //排行结算间隔（分钟）
    }
}
