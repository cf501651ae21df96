/*
 * Shows one chest slot of the shop and handles buying it. SetData binds the mediator to a
 * ShopBoxInfo, listens for that box's ITEM_CHANGE, and redraws through OnItemChange. A TIME_CHANGE
 * on the shared ShopBoxesData also redraws it. Position 4 chests cost diamonds, at a price that
 * grows with the purchase count kept in boxBuyRecord; other positions are claimed by watching a
 * rewarded video. DoStop removes the listeners set up in DoInit and DoStart, and also the current
 * box's listener.
 */
using System.Numerics;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class ChestItemMediator : BaseMediator, UpdateAble
{
    public Image Bg;
    public Image Icon;
    public Text ItemName;

    public GameObject Ad;
    public GameObject Diamond;
    public Text Price;
    public GameObject Desc;
    public Text DescTxt;
    public GameObject DescTxt1;
    public GameObject DescTxt2;

    public Button BtnHelp;
    public GameObject Help;
    public GameObject HelpTxt1;
    public GameObject HelpTxt2;
    
    public Button BtnBuy;
    /// <summary>
    /// The box being shown. It is set only through SetData, so the ITEM_CHANGE listener always
    /// follows the current box.
    /// </summary>
    private ShopBoxInfo shopBoxInfo;

    public override IPromise DoInit()
    {
        regist(app.appData.shopBoxesData, ShopBoxesData.TIME_CHANGE, OnWoodTimeChange);
        app.touchSystem.Regist(BtnBuy, OnBuyClick);
        app.touchSystem.Regist(BtnHelp, OnHelpClick);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.updateSystem.regist(this);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        if (shopBoxInfo != null)
        {
            unregist(shopBoxInfo, ShopBoxInfo.ITEM_CHANGE, OnItemChange);
        }

        app.updateSystem.unregist(this);
        unregist(app.appData.shopBoxesData, ShopBoxesData.TIME_CHANGE, OnWoodTimeChange);
        return base.DoStop();
    }

    /// <summary>
    /// Moves the ITEM_CHANGE listener from the old box to the new one, then redraws. OnItemChange
    /// reads config with no null test, so callers must pass a box whose config is set.
    /// </summary>
    public void SetData(ShopBoxInfo value)
    {
        if (shopBoxInfo != null)
        {
            unregist(shopBoxInfo, ShopBoxInfo.ITEM_CHANGE, OnItemChange);
        }

        shopBoxInfo = value;

        if (shopBoxInfo != null)
        {
            regist(shopBoxInfo, ShopBoxInfo.ITEM_CHANGE, OnItemChange);
        }

        OnItemChange();
    }

    /// <summary>
    /// Redraws from scratch. Every optional part is hidden first, and then only the parts for this
    /// box's position and currency are turned on. If the item id has no entry in the item table,
    /// the method logs and returns, which leaves the earlier display in place.
    /// </summary>
    private void OnItemChange(params object[] args)
    {
        if (!app.configData.itemConfig.ContainsKey(shopBoxInfo.config.ItemID))
        {
            AppLog.Log("物品表找不到id: " + shopBoxInfo.config.ItemID);
            return;
        }

        var itemConfig = app.configData.itemConfig[shopBoxInfo.config.ItemID];
        ItemName.text = itemConfig.Name;
        Icon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
        
        Desc.SetActive(false);
        Help.SetActive(false);
        Ad.SetActive(false);
        Diamond.SetActive(false);
        HelpTxt1.SetActive(shopBoxInfo.config.Pos == 4);
        HelpTxt2.SetActive(shopBoxInfo.config.Pos == 5);

        // Position 5 gets its own background and a gold name colour. Nothing here sets them back
        // for other positions.
        if (shopBoxInfo.config.Pos == 5)
        {
            Bg.overrideSprite = app.assetSystem.LoadShopAsset("shop_bg4");
            ColorUtility.TryParseHtmlString("#FFCF3B", out var color);
            ItemName.color = color;
        }

        // A position with no record reads as 0 purchases. The diamond price is Price times
        // (purchases + 1), so a price of 50 after 2 purchases shows 150.
        var buyRecore = 0;
        app.appData.shopBoxesData.boxBuyRecord.TryGetValue(shopBoxInfo.config.Pos, out buyRecore);
        switch (shopBoxInfo.config.Currency)
        {
            case CurrencyType.Diamond:
                Diamond.SetActive(true);
                Price.text = (shopBoxInfo.config.Price * (buyRecore + 1)).ToString();
                break;
            case CurrencyType.Vedio:
                Ad.SetActive(true);
                Price.text = "领取";
                break;
        }
        
        showDescTxt();
    }

    /// <summary>
    /// Runs when the chest refresh time changes, so the slot is redrawn with whatever box the
    /// refresh has put in the list.
    /// </summary>
    private void OnWoodTimeChange(params object[] args)
    {
        OnItemChange();
        secondUpdate();
    }
    
    public void frameUpdate(float delta)
    {
    }

    public void secondUpdate()
    {
    }

    /// <summary>
    /// Position 4 is bought with diamonds after checking the same rising price that the label
    /// shows; if the balance is short, the diamond shop opens instead. Every other position goes
    /// through a rewarded video, and the box is bought only after the video reports that it
    /// finished.
    /// </summary>
    private void OnBuyClick()
    {
        if (shopBoxInfo.config.Pos == 4)
        {
            var buyRecord = 0;
            app.appData.shopBoxesData.boxBuyRecord.TryGetValue(shopBoxInfo.config.Pos, out buyRecord);
            if (app.appData.userInfo.diamonds >= shopBoxInfo.config.Price * (buyRecord + 1))
            {
                new BuyShopBoxCmd(app).Send(shopBoxInfo).Then(v =>
                {
                    if (v != null)
                    {
                        app.cpsSystem.EventRequest("12201", "1");
                        stage.AddSystem(new RewardSystem((RewardData)v));
                    }
                });
            }
            else
            {
                stage.AddSystem(new BuyDiamondSystem());
            }
        }
        else
        {
            GameConfig videoLimitConfig = app.configData.gameConfig[86];
            // If the video-chest counter has reached the value of game config entry 86 and
            // IsAdWipe() is true, only a tip is shown and no video plays.
            if (app.appData.userInfo.VedioChestMax >= videoLimitConfig.Value && app.adSystem.IsAdWipe())
            {
                app.tipsSystem.Show(AppData.languageData.GetString("ad_countTip"));
                return;
            }
            app.cpsSystem.EventRequest("12202", "1");
            app.adSystem.PlayRewardedVideoAd(2, (isOver, adType) =>
            {
                if (isOver)
                {
                    app.cpsSystem.EventRequest("12203", "1");
                    new BuyShopBoxCmd(app).Send(shopBoxInfo).Then(v =>
                    {
                        //显示奖励
                        stage.AddSystem(new RewardSystem((RewardData)v));
                    });
                    // Redraws the award-count text right after the purchase is sent.
                    showDescTxt();
                }
            });
        }
    }

    /// <summary>
    /// Position 4 has no description. For other positions, a count of 1 or less shows the second
    /// text with an empty number, and a larger count shows the first text with the count, so a
    /// count of 3 shows "3".
    /// </summary>
    private void showDescTxt()
    {
        if (shopBoxInfo.config.Pos == 4)
        {
            return;
        }

        Desc.SetActive(true);
        string showCountTxt;
        if (app.appData.shopBoxesData.ShopBox2AwardCount <= 1)
        {
            DescTxt1.SetActive(false);
            DescTxt2.SetActive(true);
            showCountTxt = "";
        }
        else
        {
            DescTxt1.SetActive(true);
            DescTxt2.SetActive(false);
            showCountTxt = app.appData.shopBoxesData.ShopBox2AwardCount.ToString();
        }

        DescTxt.text = showCountTxt;
    }

    /// <summary>
    /// Each click toggles the help panel.
    /// </summary>
    private void OnHelpClick()
    {
        Help.SetActive(!Help.activeSelf);
    }
    
    private void OnDescClick()
    {
        if (shopBoxInfo.config.Pos == 4)
        {
            return;
        }

        Desc.SetActive(!Desc.activeSelf);
        showDescTxt();

    }

}
