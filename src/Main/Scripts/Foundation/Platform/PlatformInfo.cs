/// <summary>
/// Holds per-channel switches for the privacy, service, more-game, download and extra-game buttons
/// and for in-app purchase, plus a privacy link and a contact string. Create maps a ChannelPlatform
/// to a preset. DEFAULT turns on download, extra-game and isIAP; OPPO turns on privacy, service and
/// more-game; VIVO turns on privacy and service. XIAOMI, YYB and MOMOYU share the CreateYYb preset,
/// which turns on privacy only, and YLH sets its three flags to false. Any other channel gets a
/// fresh instance with every flag left false.
/// </summary>
public class PlatformInfo
{
    public string PrivacyURL = "https://policy.example/agreement/lite-h5/privacy_policy.html";
    public string Contact = "support@contact.example";

    public bool IsHavePrivacy;
    public bool IsShowMoreGameBtn;
    public bool IsShowSeviceBtn;
    public bool IsShowDownloadBtn;
    public bool IsShowExtraGameBtn;
    public bool isIAP;

    internal static PlatformInfo Create(ChannelPlatform channelPlatform)
    {
        switch (channelPlatform)
        {
            case ChannelPlatform.DEFAULT:
                return CreateNONE();
            case ChannelPlatform.OPPO:
                return CreateOPPO();
            case ChannelPlatform.VIVO:
                return CreateVIVO();
            case ChannelPlatform.XIAOMI:
            case ChannelPlatform.YYB:
            case ChannelPlatform.MOMOYU:
                return CreateYYb();
            case ChannelPlatform.YLH:
                return CreateYLH();
            default:
                return new PlatformInfo();

        }
    }
    private static PlatformInfo CreateNONE() => new PlatformInfo()
    {
        IsShowDownloadBtn = true,
        IsShowExtraGameBtn = true,
        isIAP = true,
    };

    private static PlatformInfo CreateOPPO() => new PlatformInfo()
    {
        IsHavePrivacy = true,
        IsShowSeviceBtn = true,
        IsShowMoreGameBtn = true,
    };

    private static PlatformInfo CreateVIVO() => new PlatformInfo()
    {
        IsHavePrivacy = true,
        IsShowSeviceBtn = true,

    };

    private static PlatformInfo CreateYYb() => new PlatformInfo()
    {
        IsHavePrivacy = true,
    };
    private static PlatformInfo CreateYLH() => new PlatformInfo()
    {
        IsHavePrivacy = false,
        IsShowMoreGameBtn = false,
        IsShowSeviceBtn = false,
    };
}
