/*
 * Renders one shop slot and handles its buy button. SetData binds a ShopItemInfo and subscribes to
 * its ITEM_CHANGE event. OnItemChange then redraws price, currency icon, button sprite, icon,
 * quality and level from that entry and its item config. OnBuyClick first closes guide step 20 if
 * it is active, then branches on the currency: diamond buys check the balance, video buys wait for
 * a finished rewarded ad, free ones buy at once, and each shows a RewardSystem.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemMediator : BaseMediator {

    public Image Icon;
    public Image Quality;
    public Image QualityName;
    [SerializeField]
    private GameObject Fragment;
    public Text Price;
    public Image Diamond;
    public Image Ad;
    public Button BtnBuy;
    public Text ItemName;
    public Image RedPoint;
    [SerializeField]
    private Text lvTxt;


    /// <summary>
    /// The entry currently shown. SetData moves the ITEM_CHANGE subscription along with it, so only
    /// the current entry can redraw this slot.
    /// </summary>
    ShopItemInfo shopItemInfo;


    public override RSG.IPromise DoInit () {
        app.touchSystem.Regist ( BtnBuy, OnBuyClick );
        return base.DoInit ();
    }

    public override RSG.IPromise DoStart () {
        return base.DoStart ();
    }

    public override RSG.IPromise DoStop () {
        return base.DoStop ();
    }

    /// <summary>
    /// Both currency icons are hidden before rebinding so an icon from the previous entry does not
    /// stay visible. OnItemChange turns back on whichever one the new currency needs, if any.
    /// </summary>
    public void SetData ( ShopItemInfo value ) {
        Diamond.gameObject.SetActive ( false );
        Ad.gameObject.SetActive ( false );
        if ( shopItemInfo != null ) {
            unregist ( shopItemInfo, ShopItemInfo.ITEM_CHANGE, OnItemChange );
        }

        shopItemInfo = value;
        if ( shopItemInfo != null ) {
            regist ( shopItemInfo, ShopItemInfo.ITEM_CHANGE, OnItemChange );
        }

        // Draws the new entry at once instead of waiting for an ITEM_CHANGE. With null,
        // OnItemChange returns early and the other widgets keep what they showed before.
        OnItemChange ( null );
    }


    void OnItemChange ( object[] args ) {
        if ( shopItemInfo == null ) {
            return;
        }
        // A receiveStatus of 1 hides price, red point and both icons and switches to the shop_btn3
        // sprite. OnBuyClick returns early for the same status.
        if ( shopItemInfo.receiveStatus == 1 ) {
            Price.gameObject.SetActive ( false );
            RedPoint.gameObject.SetActive ( false );
            Diamond.transform.gameObject.SetActive ( false );
            Ad.transform.gameObject.SetActive ( false );
            BtnBuy.image.sprite = app.assetSystem.LoadShopAsset ( "shop_btn3" );
        } else {
            Price.gameObject.SetActive ( true );
            BtnBuy.image.sprite = app.assetSystem.LoadShopAsset ( "shop_btn2" );
            // Coin and Diamond both show the Diamond image beside the numeric price. Free and
            // Vedio show fixed text labels plus the red point, and Vedio also shows the Ad image.
            switch ( shopItemInfo.config.Currency ) {
                case CurrencyType.Coin:
                    Diamond.transform.gameObject.SetActive ( true );
                    Price.text = shopItemInfo.config.Price.ToString ();
                    RedPoint.gameObject.SetActive ( false );
                    break;
                case CurrencyType.Diamond:
                    Diamond.transform.gameObject.SetActive ( true );
                    Price.text = shopItemInfo.config.Price.ToString ();
                    RedPoint.gameObject.SetActive ( false );
                    break;
                case CurrencyType.Free:
                    Price.text = "免费";
                    RedPoint.gameObject.SetActive ( true );
                    break;
                case CurrencyType.Vedio:
                    Ad.transform.gameObject.SetActive ( true );
                    Price.text = "领取";
                    RedPoint.gameObject.SetActive ( true );
                    break;
            }
        }

        var itemCfg = app.configData.itemConfig[ shopItemInfo.itemId ];
        ItemName.text = ItemInfo.GetItemNameByQuality ( itemCfg.Name, shopItemInfo.quality );
        Icon.sprite = app.assetSystem.LoadItemIconAsset ( itemCfg.Icon );
        Icon.transform.localScale = UIConfig.GetItemScale ( itemCfg.Type );
        Quality.sprite = app.assetSystem.LoadItemQualityBgAsset ( shopItemInfo.quality );
        Fragment.SetActive ( itemCfg.Type == ItemType.Fragment );
        // The quality sprite is loaded for any quality above 0 but only shown above 1. Quality 1
        // loads it and hides it, and quality 0 keeps the previous sprite, hidden.
        if ( shopItemInfo.quality > 0 ) {
            QualityName.sprite = app.assetSystem.LoadItemQualityAsset ( shopItemInfo.quality );
        }
        QualityName.gameObject.SetActive ( shopItemInfo.quality > 1 );

        // The text is the level followed by a fixed suffix, so level 3 shows "3级"; zero or less
        // clears it.
        if ( shopItemInfo.level > 0 ) {
            lvTxt.text = shopItemInfo.level + "级";
        } else {
            lvTxt.text = "";
        }
    }


    void OnBuyClick () {
        // The guide step is closed and saved on any click, before the status check, so tapping an
        // already taken slot still ends step 20.
        if ( app.appData.guideData.isInStep ( 20 ) ) {
            app.appData.guideData.closeIndex = 20;
            app.appData.guideData.commit ();
            new SaveGuideDataCmd ( app ).Send ();
        }
        if ( shopItemInfo.receiveStatus == 1 ) {
            return;
        }
        switch ( shopItemInfo.config.Currency ) {
            case CurrencyType.Diamond:
                // With too few diamonds the diamond purchase screen opens and no buy command is
                // sent.
                if ( app.appData.userInfo.diamonds < shopItemInfo.config.Price ) {
                    stage.AddSystem ( new BuyDiamondSystem () );
                    return;
                }

                new BuyShopItemCmd ( app ).Send ( shopItemInfo ).Then ( rewardData => {
                    if ( rewardData != null ) {
                        // The reported event id depends on the slot: Pos 2 reports 12106, any
                        // other position 12108.
                        int id = ( shopItemInfo.config.Pos == 2 ) ? 12106 : 12108;
                        app.cpsSystem.EventRequest ( id.ToString (), "1" );
                        stage.AddSystem ( new RewardSystem ( ( RewardData ) rewardData ) );
                    }
                } );
                break;
            case CurrencyType.Vedio:
                // The purchase is sent only when the callback reports isOver true; any other
                // result does nothing.
                app.adSystem.PlayRewardedVideoAd ( 1, ( bool isOver, int adType ) => {
                    if ( isOver ) {
                        app.cpsSystem.EventRequest ( "12109", "1" );
                        new BuyShopItemCmd ( app ).Send ( shopItemInfo ).Then ( rewardData => {
                            app.cpsSystem.EventRequest ( "12107", "1" );
                            stage.AddSystem ( new RewardSystem ( ( RewardData ) rewardData ) );
                        } );
                    }
                } );
                break;
            case CurrencyType.Free:
                new BuyShopItemCmd ( app ).Send ( shopItemInfo ).Then ( rewardData => {
                    if ( rewardData != null ) {
                        app.cpsSystem.EventRequest ( "12105", "1" );
                        stage.AddSystem ( new RewardSystem ( ( RewardData ) rewardData ) );
                    }
                } );
                break;
        }
    }
}
