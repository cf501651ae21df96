 /// <summary>
 /// Holds per-channel ad and UI switches. Create starts from a new instance, replaces it with the
 /// matching factory for the two listed channels, and any other channel keeps the field defaults,
 /// where every bool is true. When Config.openGm is set it then turns off rewarded video, banner
 /// and screen insertion and forces IsCallBackTrue on, overriding the channel choice. The factories
 /// are public, so calling them directly skips that override; IsShowAdIcon, Contact and
 /// ScreenInsertionTime keep their field initialisers in every path.
 /// </summary>
 public class AdInfo
{
    internal static AdInfo Create(ChannelPlatform channelPlatform)
    {
        AdInfo adInfo = new AdInfo();
        switch (channelPlatform)
        {
            case ChannelPlatform.DEFAULT:
                adInfo = CreateNone();
                break;
            case ChannelPlatform.MELRAVAN:
                adInfo = CreateMelravan();
                break;
        }
        if (Config.openGm)
        {
            adInfo.IsShowPlayRewardedVideoAd = false;
            adInfo.IsShowBanner = false;
            adInfo.IsShowScreenInsertion = false;
            adInfo.IsCallBackTrue = true;
        }
        return adInfo;
    }

    public static AdInfo CreateNone()
    {
        return new AdInfo
        {
            channelPlatform = ChannelPlatform.DEFAULT, IsOpenAd = true, IsShowStartPrivacy = false,
            IsShowPrivacyBtn = false, IsShowMoreGameBtn = false, IsShowBanner = true,
            IsShowInfomationFlow = false, IsShowScreenInsertion = true, IsShowPlayRewardedVideoAd = true,
            IsShowPlayScreenViderAd = false, IsCallBackTrue = true
        };
    }

    public static AdInfo CreateMelravan()
    {
        return new AdInfo
        {
            channelPlatform = ChannelPlatform.MELRAVAN, IsOpenAd = false, IsShowStartPrivacy = false,
            IsShowPrivacyBtn = false, IsShowMoreGameBtn = false, IsShowBanner = false,
            IsShowInfomationFlow = false, IsShowScreenInsertion = false, IsShowPlayRewardedVideoAd = false,
            IsShowPlayScreenViderAd = false, IsCallBackTrue = true
        };
    }

    public bool IsOpenAd = true;
    public bool IsShowAdIcon = true;
    public bool IsShowStartPrivacy = true;
    public bool IsShowPrivacyBtn = true;
    public bool IsShowMoreGameBtn = true;
    public string Contact = "";
    public bool IsShowBanner = true;
    public bool IsShowInfomationFlow = true;
    public bool IsShowScreenInsertion = true;
    public bool IsShowPlayRewardedVideoAd = true;
    public bool IsShowPlayScreenViderAd = true;
    public ChannelPlatform channelPlatform;
    public bool IsCallBackTrue = true;
    public long ScreenInsertionTime;
}
