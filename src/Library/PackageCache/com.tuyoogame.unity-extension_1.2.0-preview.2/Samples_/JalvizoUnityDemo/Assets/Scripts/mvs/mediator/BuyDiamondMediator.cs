/*
 * Drives the diamond purchase popup. DoInit shows the amount from gameConfig entry 10 and wires
 * both buttons, and BtnDoubleClick checks the limit and plays a video ad. A finished ad leads to
 * BtnReceiveClick, which credits that same amount, saves and closes. Closing removes the owning
 * system from the stage, and DoStop destroys this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class BuyDiamondMediator : BaseMediator
{
    public Text TextNum;
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Button btnBuy;
    public override IPromise DoInit()
    {
        // 钻石广告入口打开
        app.cpsSystem.EventRequest("9001", "1");

        TextNum.text = $"{app.configData.gameConfig[10].Value}";

        app.touchSystem.Regist(btnClose, onCloseClick);
        app.touchSystem.Regist(btnBuy, BtnDoubleClick);

        return base.DoInit();
    }
    // 钻石加倍
    public void BtnDoubleClick()
    {
        var gameConfig = app.configData.gameConfig[84];
        // The ad is blocked only when both hold: the counter has reached the entry 84 limit and
        // IsAdWipe returns true. Either one alone lets the ad play.
        if (app.appData.userInfo.VedioDiamondMax >= gameConfig.Value && app.adSystem.IsAdWipe())
        {
            // 已达上限
            app.tipsSystem.Show(AppData.languageData.GetString("ad_countTip"));
            return;
        }

        // 钻石广告按钮点击
        app.cpsSystem.EventRequest("9003", "1");

        var reward = app.configData.gameConfig[105].Value;
        app.adSystem.PlayRateVideoAd(reward, 1, (isOver, adType) =>
        {
            // Only a completed ad credits diamonds; an aborted one leaves the popup open.
            if (isOver)
            {
                BtnReceiveClick(1);
            }
        });
    }

    public void BtnReceiveClick(int index = 1)
    {
        // 钻石广告播发
        app.cpsSystem.EventRequest("9004", "1");

        app.appData.userInfo.diamonds += app.configData.gameConfig[10].Value;

        new SaveUserInfoCmd(app).Send().Then(obj =>
        {
            app.appData.userInfo.commit();
        });
        closeUI();
    }

    public override IPromise DoStart ()
	{
		return base.DoStart ();
	}

	public override IPromise DoStop()
	{
		GameObject.Destroy (gameObject);
		return base.DoStop ();
	}
    public void closeUI()
	{
		var stage = this.stage;

        stage.RemoveBean (system);
	}
    private void onCloseClick()
	{
        app.cpsSystem.EventRequest("9002", "1");
        closeUI ();
	}
}
