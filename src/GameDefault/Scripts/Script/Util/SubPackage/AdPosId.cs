/// <summary>
/// 激励视频的广告位（PlayRewardedVideoAd 的第一个参数）
/// </summary>
public static class AdPosId
{
    public const int normal = 1;
}
