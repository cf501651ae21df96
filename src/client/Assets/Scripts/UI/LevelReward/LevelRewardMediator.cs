/*
 * Builds the level reward screen: it fits the panel to the banner and notch sizes, creates one
 * item row per levelRewardData entry, scrolls toward the player's level, and removes the system on
 * close.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelRewardMediator : BaseMediator
{
    [SerializeField]
    private RectTransform adapter;
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private GameObject preItem;
    [SerializeField]
    private GameObject content;
    [SerializeField]
    private GameObject scrollView;
    [SerializeField]
    private CurrencyViewMediator currenctMediator;
    public override RSG.IPromise DoInit()
    {
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        app.cpsSystem.EventRequest("7001", "1");//累计奖励数据
        var length = app.appData.levelRewardData.list.Count;
        for (int i = 0; i < length; i++)
        {
            // Each row is added to the system before setData binds its reward.
            var item = Instantiate(preItem, content.transform).GetComponent<LevelRewardItemMediator>();
            system.AddMediator(item);
            item.setData(app.appData.levelRewardData.list[i]);
        }
        // Visible rows equal viewport height over row height. With 4 visible rows, 20 rows and
        // level 9, the position is 1 - 8/16 = 0.5. Level 1 gives 1 (top), and high levels clamp to
        // 0 (bottom).
        var height = ((float)scrollView.GetComponent<RectTransform>().rect.height / preItem.GetComponent<RectTransform>().rect.height);  //可视框内两个可完全显示
        scrollView.GetComponent<ScrollRect>().verticalNormalizedPosition = 1-Mathf.Min((app.appData.userInfo.level - 1) / (length - height), 1);
        app.touchSystem.Regist(btnClose, onCloseClick);
        system.AddMediator(currenctMediator);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    void onCloseClick()
    {
        app.cpsSystem.EventRequest("7002", "1");//累计奖励数据
        stage.RemoveBean(system);
    }
}
