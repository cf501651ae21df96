/// <summary>
/// 发行渠道。名字必须与安卓端 getChannelName 返回值的大写一致(PlatformSystem.GetChannel 用 Enum.Parse)
/// </summary>
public enum ChannelPlatform
{
    DEFAULT,
    OPPO,
    VIVO,
    XIAOMI,
    YYB,
    MOMOYU,
    YLH,
    APPLE,
    MELRAVAN,
}
