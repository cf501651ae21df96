/*
 * Offline earnings popup. It shows the stored offline coins and diamonds alongside a multiplier
 * that counts down from 6 to 2, one step every two secondUpdate ticks, swapping the sprite and
 * replaying the effect at each step. The normal button shows up only after the countdown starts.
 * Double pays the offline amounts times the current multiplier after a finished video. Normal pays
 * them once. Both zero the amounts, commit and close; Close leaves them untouched.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using RSG;
using System.Numerics;

public class OfflineMediator : BaseMediator, UpdateAble
{
    public Text GoldTxt;
    public Text DiamondTxt;
    public GameObject GoldItem;
    public GameObject DiamondItem;
    public Image Time;
    public Button BtnNormal;
    public Button BtnDouble;
    public Button BtnClose;
    public Animation effect;
    private AnimationState effectState;
    /// <summary>
    /// The current multiplier; it also names the sprite shown in Time.
    /// </summary>
    int time = 6;
    private int step;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnNormal,BtnNormalClick);
        app.touchSystem.Regist(BtnDouble,BtnDoubleClick);
        app.touchSystem.Regist(BtnClose,BtnCloseClick);
        DiamondItem.SetActive(app.appData.userInfo.offLineDiamond>0);

        GoldTxt.text = BigNumUtils.ToString(app.appData.userInfo.offLineCoin,2);

        DiamondTxt.text =app.appData.userInfo.offLineDiamond.ToString();

        Time.sprite = app.assetSystem.LoadOfflineEarningsSpriteAsset(time+"");

        effectState = effect["time"];
        effectState.time = 0.0f;
        effect.Play();

        BtnNormal.gameObject.SetActive(false);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        this.app.updateSystem.regist(this);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        this.app.updateSystem.unregist(this);
        Destroy(this.gameObject);
        return base.DoStop();
    }

    public void frameUpdate(float delta)
    {
    }

    public void secondUpdate()
    {
        // Once the multiplier reaches 2 the countdown stops.
        if (time == 2)
        {         
            return;
        }

        // Trace: tick 2 drops 6 to 5, tick 3 sees 5 and shows the normal button, then ticks 4, 6
        // and 8 give 4, 3 and 2.
        if (time == 5)
        {
            BtnNormal.gameObject.SetActive(true);
        }

        step++;

        if (step % 2 == 0)
        {           
            time--;
            Time.sprite = app.assetSystem.LoadOfflineEarningsSpriteAsset(time+"");
            effectState.time = 0.0f;
            effect.Play();
        }
    }

    void BtnDoubleClick()
    {
        // Stopping updates here freezes the multiplier at the value it had when Double was
        // pressed.
        this.app.updateSystem.unregist(this);

        var adid = app.configData.gameConfig[106].Value;
        app.adSystem.PlayRateVideoAd(adid, 1,(isOver, adType) => {
            if (isOver) 
                getReward();
        });   


    }

    void getReward()
    {
        app.cpsSystem.EventRequest("100018",  "1");
        // Example: 10 offline diamonds at multiplier 4 add 40.
        app.appData.userInfo.diamonds += app.appData.userInfo.offLineDiamond*time;
        // Coins are stored as a string, so they are parsed as a BigInteger, added to and written
        // back.
        app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + app.appData.userInfo.offLineCoin*time).ToString();
        app.appData.userInfo.offLineDiamond = 0;
        app.appData.userInfo.offLineCoin = 0;
        app.appData.userInfo.commit();
        stage.RemoveBean(system);
    }

    void BtnNormalClick()
    {
        app.cpsSystem.EventRequest("100019",  "1");
        app.appData.userInfo.diamonds += app.appData.userInfo.offLineDiamond;
        app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + app.appData.userInfo.offLineCoin).ToString();
        app.appData.userInfo.offLineDiamond = 0;
        app.appData.userInfo.offLineCoin = 0;
        app.appData.userInfo.commit();
        stage.RemoveBean(system);
    }

    void BtnCloseClick()
    {
        // Closing grants nothing and leaves offLineCoin and offLineDiamond as they were.
        stage.RemoveBean(system);

    }
}
