/*
 * Decides per channel whether ads show and sends preload, banner, interstitial and video requests
 * to native code through PlatformSystem. A video request parks a promise on
 * Android_Call.videoPromise, and VideoCallBack resolves it, which reaches the caller's callback.
 * Interstitials are rate-limited by show_ad_interval; SetMaxAdInterval suspends that limit and
 * RestoreAdInterval brings it back.
 */
using System;
using RSG;
using UnityEngine;

/// <summary>
/// 广告系统：按渠道的 AdInfo 决定是否展示；在设备上通过 PlatformSystem 请求原生广告，
/// 激励视频的结果由原生通过 Android_Call.VideoCallBack 返回。
/// 不展示广告时（渠道关闭、已购买去广告、非设备）直接按 AdInfo.IsCallBackTrue 回调。
/// </summary>
public class AdSystem
{
    private BaseApp app;

    private AdInfo _adInfo;

    /// <summary>
    /// 插屏广告的最短间隔（秒），大厅无操作超过该时间也会展示插屏
    /// </summary>
    public float show_ad_interval;

    private const float DEFAULT_AD_INTERVAL = 60f;

    private float _savedAdInterval;

    private float _lastInsertionTime = float.MinValue;

    //去广告商品
    private static readonly string[] AD_WIPE_PRODUCTS = { "product_3", "product_4" };

    public AdSystem(BaseApp app)
    {
        this.app = app;
        _adInfo = AdInfo.Create(Config.channelPlatform);
        // A channel interstitial time of zero or less falls back to 60 seconds.
        show_ad_interval = _adInfo.ScreenInsertionTime > 0 ? _adInfo.ScreenInsertionTime : DEFAULT_AD_INTERVAL;
    }

    private bool onDevice
    {
        get
        {
            // Ads go to native code only on a real device whose channel config has ads enabled.
            return app.platformSystem.realDevice && _adInfo.IsOpenAd;
        }
    }

    /// <summary>
    /// 预加载广告
    /// </summary>
    public void preLoadAd(int adType)
    {
        if (!onDevice)
        {
            return;
        }
        AppLog.Log("预加载 preloadAd " + adType);
        app.platformSystem.NativeCall("preloadAd", adType);
    }

    /// <summary>
    /// 是否已购买去广告
    /// </summary>
    public bool IsAdWipe()
    {
        if (app.appData.iapData == null)
        {
            return false;
        }
        for (int i = 0; i < AD_WIPE_PRODUCTS.Length; i++)
        {
            ProductInfo product = app.appData.iapData.GetProductByProductId(AD_WIPE_PRODUCTS[i]);
            // A product either paid for or granted by watching ads counts as ad removal.
            if (product != null && (product.isIapRewarded || product.isAdReward))
            {
                return true;
            }
        }
        return false;
    }

    public void ShowBanner()
    {
        if (!onDevice || !_adInfo.IsShowBanner || IsAdWipe())
        {
            return;
        }
        app.platformSystem.NativeCall("showBanner");
    }

    public void HideBanner()
    {
        // Hiding only checks for a real device, so the banner is hidden even when ads are disabled
        // or removed.
        if (!app.platformSystem.realDevice)
        {
            return;
        }
        app.platformSystem.NativeCall("hideBanner");
    }

    /// <summary>
    /// 插屏广告，ignoreInterval 为 true 时不受间隔限制
    /// </summary>
    public void ShowScreenInsertion(bool ignoreInterval)
    {
        if (!onDevice || !_adInfo.IsShowScreenInsertion || IsAdWipe())
        {
            return;
        }
        // Starting _lastInsertionTime at float.MinValue lets the first call through. With a
        // 60-second interval and the last show at 100 s, a call at 130 s is skipped.
        if (!ignoreInterval && Time.time - _lastInsertionTime < show_ad_interval)
        {
            return;
        }
        _lastInsertionTime = Time.time;
        app.platformSystem.NativeCall("showInsertAd");
    }

    /// <summary>
    /// 激励视频：callback(是否看完, 广告类型)
    /// </summary>
    public void PlayRewardedVideoAd(int adType, Action<bool, int> callback)
    {
        if (!onDevice || !_adInfo.IsShowPlayRewardedVideoAd || IsAdWipe())
        {
            // Without a real ad, the callback runs at once with the channel's configured result.
            callback(_adInfo.IsCallBackTrue, adType);
            return;
        }
        Promise<object> promise = new Promise<object>();
        // The promise is stored before the native call, so a quick reply finds it; a later video
        // request replaces any promise still waiting.
        app.Android_Call.videoPromise = promise;
        promise.Then(result =>
        {
            // Only the native string "1" counts as watched to the end.
            bool isOver = result != null && result.ToString() == "1";
            callback(isOver, adType);
        });
        app.platformSystem.NativeCall("showVideoAd", adType);
    }

    /// <summary>
    /// 按概率免除的激励视频：rate 为免除广告的概率（百分比）
    /// </summary>
    public void PlayRateVideoAd(int rate, int adType, Action<bool, int> callback)
    {
        if (GetIsFreeVideo(rate))
        {
            app.tipsSystem.Show(Constants.NoAdTip);
            callback(true, adType);
            return;
        }
        PlayRewardedVideoAd(adType, callback);
    }

    /// <summary>
    /// 本次视频是否免除（rate 为百分比）
    /// </summary>
    public bool GetIsFreeVideo(int rate)
    {
        // Range(0, 100) yields 0 to 99, so a rate of 30 frees 30 of 100 draws; a rate of 0 never
        // frees and 100 always does.
        return Utils.CountRoundRandom(0, 100) < rate;
    }

    /// <summary>
    /// 暂停大厅的插屏（如下载面板打开期间）
    /// </summary>
    public void SetMaxAdInterval()
    {
        _savedAdInterval = show_ad_interval;
        show_ad_interval = float.MaxValue;
    }

    public void RestoreAdInterval()
    {
        // The zero check makes a second restore do nothing, because the saved value is cleared
        // after use.
        if (_savedAdInterval > 0)
        {
            show_ad_interval = _savedAdInterval;
            _savedAdInterval = 0;
        }
    }
}
