/*
 * Adjusts the adapter rect at init using the configured banner height at the bottom and notch
 * height at the top. Both are passed to ScreenAdapter as negative offsets.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossUI : BaseMediator
{
    [SerializeField]
    RectTransform adapter;
    override public IPromise DoInit()
    {
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

}
