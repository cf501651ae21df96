/// <summary>
/// Ad倒数，用来判断广告播放时间
/// </summary>
public class AdCountInfo : IData
{
    /// <summary>
    /// Countdown: RefreshCoinBuyEquip reseeds it, CoinBuyEquipCountChange lowers it by one, and
    /// IsShowCoinBuyEquipAd turns true once it is zero or below; nothing here stops it going
    /// negative.
    /// </summary>
    public int CoinBuyEquipCount;
    public bool AutoEquip = true;

    /// <summary>
    /// Starts at 1 and no method in this class changes it.
    /// </summary>
    public int FreeCount = 1;

    /// <summary>
    /// Works like CoinBuyEquipCount, through RefreshUserInfoCount, HeroInfoCountChange and
    /// IsShowUserInfoAd.
    /// </summary>
    public int HeroInfoCount;

    public bool LastVideoAdIsFree;

    /// <summary>
    /// Seeds both countdowns and AutoEquip through the same refresh methods used later, so a new
    /// instance starts in the refreshed state.
    /// </summary>
    public AdCountInfo()
    {
        RefreshCoinBuyEquip();
        RefreshUserInfoCount();
        RefreshAutoEquilp();
    }

    public void RefreshCoinBuyEquip()
    {
        CoinBuyEquipCount = Utils.CountRoundRandom(5, 11);
    }

    public bool IsShowCoinBuyEquipAd()
    {
        return CoinBuyEquipCount <= 0;
    }

    public void CoinBuyEquipCountChange()
    {
        CoinBuyEquipCount--;
    }

    public void RefreshUserInfoCount()
    {
        HeroInfoCount = Utils.CountRoundRandom(3, 5);
    }
    /// <summary>
    /// 主角信息广告度量值大于0时：每间隔3-4局，无论选择主界面主角信息还是打开角色面板，必然出现广告
    /// </summary>
    public bool IsShowUserInfoAd()
    {
        return HeroInfoCount <= 0;
    }

    public void HeroInfoCountChange()
    {
        HeroInfoCount--;
    }

    public void RefreshAutoEquilp()
    {
        AutoEquip = true;
    }
    /// <summary>
    /// 每局自动穿戴装备：第1次观看后失效。放游戏开始时盒子倒计时按钮位置。
    /// </summary>
    /// <returns></returns>
    public bool IsAutoEquilp()
    {
        return AutoEquip;
    }

    /// <summary>
    /// One-way switch: IsAutoEquilp then stays false until RefreshAutoEquilp sets AutoEquip back to
    /// true.
    /// </summary>
    public void AutoEquilpChange()
    {
        AutoEquip = false;
    }
}
