/*
 * Offers coins in exchange for watching a video. DoInit prices the offer from the merge level and
 * shows it. The buy button checks the ad limit and plays the video, and a finished video credits
 * the coins, saves the user info and closes the panel.
 */
using System.Numerics;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BuyCoinMediator : BaseMediator
{
    public Text TextNum;
    /// <summary>
    /// Set only in DoInit and read by BtnReceiveClick, so DoInit must run first; it holds 100 times
    /// the credited amount, since both the label and the credit divide it by 100.
    /// </summary>
    private BigInteger gold;
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnBuy;

    public override IPromise DoInit()
    {
        
        app.cpsSystem.EventRequest("8001","1");
        var maxMergeLevel = app.appData.mergeData.MergeLevel;
        // Two below the merge level, clamped to at least 1 on the next line, so a MergeLevel of 2
        // or lower still uses item config 10001.
        int level = maxMergeLevel - 2;
        level = level >= 1 ? level : 1;
        var config = app.configData.itemConfig[10000 + level];
        gold = app.appData.mergeData.GetCurrentPrice(config.ID, config.Gold);
        // Example: MergeLevel 5 picks config 10003; a current price of 50 becomes 50 * (100 - 5) *
        // 2 + 1000 = 10500, shown and credited as 105.
        gold *= (100-app.appData.mergeData.MergeLevel) * 2; 
        gold += 1000;
        
        TextNum.text = BigNumUtils.ToString(gold/100,2);
        app.touchSystem.Regist(btnClose, onCloseClick);
        app.touchSystem.Regist(btnBuy, BtnDoubleClick);
        return base.DoInit();
    }

    public void BtnDoubleClick()
    {
        var countConfig = app.configData.gameConfig[83];
        // Refuses with a tip only when the video coin count has reached the value of config entry
        // 83 and IsAdWipe is also true; otherwise the video plays.
        if (app.appData.userInfo.VedioCoinMax >= countConfig.Value && app.adSystem.IsAdWipe())
        {
            app.tipsSystem.Show(AppData.languageData.GetString("ad_countTip"));
            return;
        }
        app.cpsSystem.EventRequest("8003","1");
        var num = app.configData.gameConfig[104].Value;
        app.adSystem.PlayRateVideoAd(num, 1, (isOver, adType) =>
        {
            if (isOver)
            {
                BtnReceiveClick(1);
            }
        });
    }

    
    public void BtnReceiveClick(int index = 1)
    {
        app.cpsSystem.EventRequest("8004","1");
        // The coin total is kept as a decimal string and reparsed for each credit. commit runs
        // only after the save resolves, but closeUI below runs at once without waiting for it.
        app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin)+gold/100).ToString();
        new SaveUserInfoCmd(app).Send().Then(v =>
        {
            app.appData.userInfo.commit();
        });

        closeUI();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    private void onCloseClick()
    {
        app.cpsSystem.EventRequest("8002","1");
        closeUI();
    }

    public void closeUI()
    {
        stage.RemoveBean(system);
    }
}
