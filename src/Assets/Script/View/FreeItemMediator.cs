/*
 * Shows one free-reward slot of the shop and hands out its daily reward. SetData binds a
 * ShopFreeInfo, chooses the icon, label and amount from its id, and listens for the slot's
 * TIME_CHANGE so OnTimeChange can lock or unlock the button. A slot can be claimed once per
 * calendar day, judged by comparing lastRewardTime with DateTime.Now. Even ids go through a
 * rewarded video and odd ids are claimed directly. BuyFreeItemCmd performs the claim, and then a
 * diamond or coin effect plays.
 */
using System;
using System.Numerics;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class FreeItemMediator : BaseMediator
{
    public Image Icon;
    public Text Price;
    public Button BtnBuy;
    public Text ItemCount;
    public Image RedPoint;
    public GameObject Ad;

    [SerializeField] private GameObject tips;

    /// <summary>
    /// The slot being shown. Its id decides the price label, icon, amount and payment path.
    /// </summary>
    private ShopFreeInfo shopFreeInfo;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnBuy, OnBuyClick);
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

    public void SetData(ShopFreeInfo value)
    {
        if (shopFreeInfo != null)
        {
            unregist(shopFreeInfo, ShopFreeInfo.TIME_CHANGE, OnTimeChange);
        }

        shopFreeInfo = value;

        if (shopFreeInfo != null)
        {
            regist(shopFreeInfo, ShopFreeInfo.TIME_CHANGE, OnTimeChange);
        }

        // Even ids show the video badge and one fixed label; odd ids show a different fixed label.
        Ad.SetActive(shopFreeInfo.id % 2 == 0);
        if (shopFreeInfo.id % 2 == 0)
        {
            Price.text = "领取";
        }
        else
        {
            Price.text = "免费";
        }
        
        // Ids 1 and 2 show an amount taken directly from game config entries 45 and 46. Ids 3 and
        // 4 show a coin amount based on GetGold: half of it for id 3 and ten times it for id 4.
        // Any other id keeps the icon and amount that were set before.
        switch (shopFreeInfo.id)
        {
            case 1:
                Icon.sprite = app.assetSystem.LoadItemIconAsset("888");
                ItemCount.text = app.configData.gameConfig[45].Value.ToString();
                break;
            case 2:
                Icon.sprite = app.assetSystem.LoadItemIconAsset("888");
                ItemCount.text = app.configData.gameConfig[46].Value.ToString();
                break;
            case 3:
                Icon.sprite = app.assetSystem.LoadItemIconAsset("666");
                // If GetGold() returns 200, id 3 shows 100 and id 4 shows 2000. BigInteger
                // division drops any fraction.
                var price1 = GetGold() * 5 / 10;
                ItemCount.text = price1.ToString(2);
                break;
            case 4:
                Icon.sprite = app.assetSystem.LoadItemIconAsset("666");
                var price2 = GetGold() * 10;
                ItemCount.text = price2.ToString(2);
                break;
        }

        Icon.transform.localScale = UIConfig.GetItemScale(ItemType.Coin);
        OnTimeChange();
    }

    public void showTip()
    {
        tips.SetActive(true);
    }

    /// <summary>
    /// The button stays enabled only while the last reward was on an earlier day. When it is
    /// locked, the red dot, price and video badge are hidden and the button gets the locked sprite.
    /// Unlocking here does not turn the video badge back on; SetData does that.
    /// </summary>
    private void OnTimeChange(params object[] args)
    {
        BtnBuy.enabled = !(new DateTime(shopFreeInfo.lastRewardTime)).SameDay(DateTime.Now);
        RedPoint.gameObject.SetActive(BtnBuy.enabled);
        Price.gameObject.SetActive(BtnBuy.enabled);
        if (!BtnBuy.enabled)
        {
            BtnBuy.GetComponent<Image>().sprite = app.assetSystem.LoadShopAsset("shop_btn3");
            Ad.SetActive(false);
        }
        else
        {
            BtnBuy.GetComponent<Image>().sprite = app.assetSystem.LoadShopAsset("shop_btn2");
        }
    }

    private void OnBuyClick()
    {
        // This repeats the same-day test from OnTimeChange, so a click does nothing once today's
        // reward is recorded.
        if (!(new DateTime(shopFreeInfo.lastRewardTime)).SameDay(DateTime.Now))
        {
            if (shopFreeInfo.id % 2 == 0)
            {
                app.adSystem.PlayRewardedVideoAd(4, (isOver, adType) =>
                {
                    if (isOver)
                    {
                        new BuyFreeItemCmd(app).Send(shopFreeInfo).Then(result =>
                        {
                            // The analytics event id is 12210 plus the slot id, so slot 3 sends
                            // "12213".
                            app.cpsSystem.EventRequest((12210 + shopFreeInfo.id).ToString(), "1");
                            // Only even ids reach this path, so id 2 gets the diamond effect and
                            // id 4 gets the coin effect.
                            if (shopFreeInfo.id == 2)
                            {
                                app.appData.userInfo.ShowDiamondEffect(transform.position);
                                app.appData.userInfo.commit();
                            }
                            else
                            {
                                app.appData.userInfo.ShowCoinEffect(transform.position);
                                app.appData.userInfo.commit();
                            }
                        });
                    }
                });
            }
            else
            {
                new BuyFreeItemCmd(app).Send(shopFreeInfo).Then(result =>
                {
                    app.cpsSystem.EventRequest((12210 + shopFreeInfo.id).ToString(), "1");
                    // Only odd ids reach this path, so id 1 gets the diamond effect and id 3 gets
                    // the coin effect.
                    if (shopFreeInfo.id == 1)
                    {
                        app.appData.userInfo.ShowDiamondEffect(transform.position);
                        app.appData.userInfo.commit();
                    }
                    else
                    {
                        app.appData.userInfo.ShowCoinEffect(transform.position);
                        app.appData.userInfo.commit();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Base value for the coin amounts. The merge level minus 2, kept at 1 or more, picks item
    /// config 10000 + level. The result is (price × (100 − merge level) × 2 + 1000) / 100. For
    /// example, merge level 5 uses item 10003, and a price of 100 gives (100 × 95 × 2 + 1000) / 100
    /// = 200.
    /// </summary>
    private BigInteger GetGold()
    {
        var level = app.appData.mergeData.MergeLevel - 2;
        level = level >= 1 ? level : 1;
        var itemConfig = app.configData.itemConfig[10000 + level];
        return
            (app.appData.mergeData.GetCurrentPrice(itemConfig.ID, itemConfig.Gold) * (100 - app.appData.mergeData.MergeLevel) * 2 +
            1000) / 100;
    }
}
