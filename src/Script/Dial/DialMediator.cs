/*
 * Runs the lucky dial screen. DoInit sets the header offset, registers the buttons and builds the
 * slot views and weight table from the lottery configs. OnTryAgainBtnClick chooses how a spin is
 * paid for, in order: free spins, then a ticket item, then a free or watched rewarded video.
 * doLottery draws an entry by weight, turns the pointer to its sector and builds the reward list.
 * Once SaveDialRewardCmd resolves, it schedules showReward, which opens a RewardSystem, re-enables
 * the buttons and refreshes the view.
 */
using DG.Tweening;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialMediator : BaseMediator
{
    /// <summary>
    /// Base rotation of five full turns (-1800 degrees), added to the sector angle so the pointer
    /// spins several times before stopping.
    /// </summary>
    static int rotateCount = 1800 * -1;
    static string FREECOUNT_STRING = "今日免费次数：";
    [SerializeField]
    private RectTransform adapter;
   
    [SerializeField]
    private Button closeBtn;
    [SerializeField]
    private Text lottyCount;
    [SerializeField]
    private Button tryAgainBtn;

    [SerializeField]
    private GameObject dialRewards;
    [SerializeField]
    private GameObject rollPointer;

    [SerializeField]
    private DialItemMetiator[] slots;

    [SerializeField]
    private CurrencyViewMediator currenctMediator;
   
    [SerializeField]
    private Image adImg;
    [SerializeField]
    private Text playTxt;
    [SerializeField]
    private Image redPoint;

    [SerializeField]
    private GameObject rate;


    /// <summary>
    /// Target angle of each sector, indexed by lottery ID minus 1. ID 1 maps to 0 degrees and ID 6
    /// to -300, so sectors are 60 degrees apart.
    /// </summary>
    int[] rang = new int[] {0,-60,-120,-180,-240,-300 };

    /// <summary>
    /// Maps each lottery entry to its Weight; doLottery draws from this table through
    /// Utils.CalcWeightSection.
    /// </summary>
    Dictionary<LotteryConfig,int> rotateConfigs;

    RewardData rewardData = new RewardData();
    public override IPromise DoInit()
    {
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        
        app.touchSystem.Regist(closeBtn, OnCloseBtnClick);
        app.touchSystem.Regist(tryAgainBtn, OnTryAgainBtnClick);
        this.UpdateView();
        this.initView();
        system.AddMediator(currenctMediator);

        return base.DoInit();
    }

    void initView()
    {
        rotateConfigs = new Dictionary<LotteryConfig, int>();
        rotateConfigs.Clear();
      
        foreach (var item in app.configData.lotteryConfigs)
        {
            rotateConfigs.Add(item.Value, item.Value.Weight);
        }
        int count = slots.Length;
        for (int i = 0; i < count; i++)
        {
            system.AddMediator(slots[i]);
            // Slot i shows lottery config i+1, so lottery IDs must run from 1 up to the number of
            // slots.
            LotteryConfig lotteryKv = app.configData.lotteryConfigs[i+1];
            slots[i].setData(lotteryKv);

        }
    }
   
    /// <summary>
    /// Sets up the spin button for the first payment option that applies. Free spins come first.
    /// Next is the item whose config ID is 20001, shown with its remaining count. Otherwise the ad
    /// option applies and rate is shown.
    /// </summary>
    void UpdateView()
    {
        ItemInfo itemInfo = app.appData.itemData.items.Find((ItemInfo item) => item.config.ID == 20001);
        rate.gameObject.SetActive(false);
        if (app.appData.userInfo.dialFree>0)
        {
            redPoint.gameObject.SetActive(true);
            adImg.gameObject.SetActive(false);
            playTxt.text = "免费抽奖";
            lottyCount.text = "";
            return;
        }
        if (itemInfo != null && itemInfo.count > 0)
        {
            lottyCount.text = "剩余:" + itemInfo.count;
            adImg.sprite = app.assetSystem.LoadDialSpriteAsset("zhuanpan_quan");
            adImg.SetNativeSize();
            adImg.gameObject.SetActive(true);
            playTxt.text = "抽奖券x1";
            
            return;
        }
        rate.gameObject.SetActive(true);
        redPoint.gameObject.SetActive(false);
        adImg.sprite= app.assetSystem.LoadDialSpriteAsset("dial_ad");
        adImg.SetNativeSize();
        adImg.gameObject.SetActive(true);
        playTxt.text = "再来一次";
        lottyCount.text = "";
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }
   
    public void OnTryAgainBtnClick()
    {
        ItemInfo itemInfo = app.appData.itemData.items.Find((ItemInfo item) => item.config.ID == 20001);
        if (app.appData.userInfo.dialFree > 0)
        {
            app.cpsSystem.EventRequest("100007", "1");
            doLottery();
            return;
        }
        if (itemInfo != null && itemInfo.count > 0)
        {
            app.cpsSystem.EventRequest("100002", "1");
            doLottery();


            // The ticket is spent after the spin has started. Item data is committed, a save is
            // sent, and the item data is committed again once that save resolves.
            itemInfo.count--;
            itemInfo.commit();
            app.appData.itemData.ItemChange();

            new SaveItemInfoCmd(app).Send().Then((object v) => {

                app.appData.itemData.commit();
            });
        }
        else
        {
            // gameConfig 55 is passed to GetIsFreeVideo to decide whether this spin skips the ad.
            // The result is stored in the ad count data and saved before branching.
            int value = app.configData.gameConfig[55].Value;
            bool isFreeVideo = app.adSystem.GetIsFreeVideo(value);
            app.appData.AdcountData.LastVideoAdIsFree = isFreeVideo;
            new SaveAdCountInfoCmd(app).Send();
            if (isFreeVideo)
            {
                app.appData.AdcountData.FreeCount--;
                app.cpsSystem.EventRequest("100029", "1");
                app.tipsSystem.Show("运气爆棚！免除本次广告~");
                doLottery();
            }
            else
            {

                GameConfig maxLotteryCountConfig = app.configData.gameConfig[85];
                // A video spin is refused only when the user's video dial count has reached
                // gameConfig 85 and IsAdWipe returns true. Otherwise a rewarded video plays, and
                // the spin runs only if the callback reports it watched to the end.
                if (app.appData.userInfo.VedioDialMax >= maxLotteryCountConfig.Value&& app.adSystem.IsAdWipe())
                {
                    app.tipsSystem.Show(AppData.GetLangStr("Dial_noCount"));
                }
                else
                {
                    app.cpsSystem.EventRequest("100028", "1");

                    app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
                    {
                        if (isOver)
                        {
                            app.cpsSystem.EventRequest("100008", "1");
                            doLottery();
                        }
                    });
                }
                
            }
        }
    }

    private void doLottery()
    {
        app.cpsSystem.EventRequest("100001", "1");
       
        // The buttons stay disabled until showReward, so no second spin or close can start while
        // the pointer turns and the reward is pending.
        setBtnState(false);
        rewardData = new RewardData();
        LotteryConfig lotteryId = Utils.CalcWeightSection(rotateConfigs);
        
        // For example, drawn ID 3 gives r = -120. The integer Range excludes max, so randomNum
        // falls between -145 and -96. The pointer then turns to -1800 plus that value over 3
        // seconds.
        int r = rang[lotteryId.ID - 1];
        int min = r - 25;
        int max = r + 25;
        int randomNum = UnityEngine.Random.Range(min, max);

        rollPointer.transform.DORotate(new Vector3(0, 0, rotateCount + randomNum), 3, RotateMode.FastBeyond360);



        // The default reward is the drawn entry's item and count; it is used as is unless the item
        // is a chest.
        RewardInfo rewardInfo = new RewardInfo();
        rewardInfo.ItemId = lotteryId.ItemId;
        rewardInfo.Count = lotteryId.ItemNum;
        List<RewardInfo> rewardInfos = new List<RewardInfo>();

        ItemConfig itemConfig;
        app.configData.itemConfig.TryGetValue(lotteryId.ItemId, out itemConfig);

        // A chest makes one roll per box ID in Param. Each roll keeps only box entries with no
        // level range or one that contains the user's level, then picks one by weight. An entry
        // with ItemId 0 adds nothing. The chest item itself is never added to the list.
        if (itemConfig != null && itemConfig.Type == ItemType.Chest)
        {
            rewardData.animType = itemConfig.BoxAnim;
            rewardData.boxType = itemConfig.Res;

            for (int i = 0; i < itemConfig.Param.Count; i++)
            {
                rewardInfo = new RewardInfo();

                List<BoxConfig> List = app.configData.boxByBoxIdConfigs[itemConfig.Param[i]].FindAll((BoxConfig box) =>
                {
                    return box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0;
                });
                BoxConfig boxConfig = Utils.GetItemByWeight<BoxConfig>(List);

                if (boxConfig.ItemId != 0)
                {
                    rewardInfo.ItemId = boxConfig.ItemId;
                    rewardInfo.Count = boxConfig.ItemNum;
                    rewardInfo.Level = boxConfig.Level;
                    rewardInfo.Quality = boxConfig.Quality;
                    rewardInfos.Add(rewardInfo);
                }
            }
        }
        else
        {
            rewardInfos.Add(rewardInfo);
        }

        // The reward list is assigned only after the save resolves. Invoke runs showReward by name
        // 4 seconds later, about one second after the 3-second spin ends.
        new SaveDialRewardCmd(app).Send().Then((object obj) => {
            rewardData.rewardList = rewardInfos;
            this.Invoke("showReward", 4);
        });
    }

    private bool isCompleted = false;
    private void showReward()
    {
        stage.AddSystem(new RewardSystem(rewardData));
        setBtnState(true);
        UpdateView();
        isCompleted = true;
    }

    private void setBtnState(bool isEnable)
    {
        tryAgainBtn.enabled = isEnable;
        closeBtn.enabled = isEnable;
    }
    
    public void OnCloseBtnClick()
    {
        stage.RemoveBean(system);
    }

    public override IPromise DoStop()
    {
        // CancelInvoke drops a pending showReward, so it does not run after this view is
        // destroyed.
        CancelInvoke();
        GameObject.Destroy(gameObject);
        return base.DoStop();
    }
}
