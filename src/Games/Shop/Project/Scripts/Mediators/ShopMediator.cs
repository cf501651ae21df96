/*
 * Builds and drives the shop screen. DoInit creates four item slots, two chest slots and four free
 * slots under their panels and registers each as a mediator. Item slots are bound to the
 * ShopItemInfo whose config Pos matches the slot index. The per-second update and the TIME_CHANGE
 * event both run secondUpdate, which shows the countdown and, once it runs out, resets the
 * deadline and refreshes the items. Manual refresh is capped by a config value and needs a
 * rewarded ad unless ads are removed; OnRefreshShop rebinds the same slots afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopMediator : BaseMediator, UpdateAble {

    public GameObject ShopPrefab;
    public GameObject ChasePrefab;
    public GameObject FreePrefab;
    public GameObject ItemPanel;
    public GameObject TreasureChestPanel;
    public GameObject FreePanel;

    public Text LimitTime;
    public Button BtnRefresh;
    public Button BtnClose;
    public CurrencyViewMediator currenctMediator;
    public RectTransform adapter;

    /// <summary>
    /// Item slots are kept in creation order, so each list index equals the Pos the slot is bound
    /// to. OnRefreshShop relies on this.
    /// </summary>
    List<ShopItemMediator> ShopList = new List<ShopItemMediator> ();

    public override RSG.IPromise DoInit () {

        ScreenAdapter.BottomAdapter ( adapter, -Config.BannerHeight );
        ScreenAdapter.TopAddAdapter ( adapter, -Config.NotchHeight );

        ShopItemInfo item = new ShopItemInfo ();
        for ( int i = 0; i < 4; i++ ) {
            var go = Instantiate ( ShopPrefab, ItemPanel.transform );
            go.SetActive ( true );
            var mediator = go.GetComponent<ShopItemMediator> ();
            system.AddMediator ( mediator );
            ShopList.Add ( mediator );
            // The lambda captures the loop variable i, which works because Find runs immediately.
            // A position with no entry yields null, and SetData then leaves that slot as it was
            // apart from its hidden icons.
            item = app.appData.shopItemsData.shopItemDatas.Find ( ( ShopItemInfo shopItem ) => {
                return shopItem.config.Pos == i;
            } );
            mediator.SetData ( item );
        }

        // shopBoxesData.list needs at least two entries and shopFreeData.list at least four, or
        // the indexing throws.
        for ( int i = 0; i < 2; i++ ) {
            var go = Instantiate ( ChasePrefab, TreasureChestPanel.transform );
            go.SetActive ( true );
            var mediator = go.GetComponent<ChestItemMediator> ();
            system.AddMediator ( mediator );
            mediator.SetData ( app.appData.shopBoxesData.list[ i ] );
        }

        for ( int i = 0; i < 4; i++ ) {
            var go = Instantiate ( FreePrefab, FreePanel.transform );
            go.SetActive ( true );
            var mediator = go.GetComponent<FreeItemMediator> ();
            system.AddMediator ( mediator );
            mediator.SetData ( app.appData.shopFreeData.list[ i ] );
            // Only the second and fourth free slots (i = 1 and 3) call showTip.
            if ( i % 2 == 1 ) {
                mediator.showTip ();
            }

        }


        app.touchSystem.Regist ( BtnClose, OnCloseClick );
        app.touchSystem.Regist ( BtnRefresh, OnRefreshClick );

        regist ( app.appData.shopItemsData, ShopItemsData.TIME_CHANGE, OnTimeChange );


        system.AddMediator ( currenctMediator );

        app.cpsSystem.EventRequest ( "12001", "1" );

        return base.DoInit ();
    }

    public override RSG.IPromise DoStart () {
        // Opening the shop moves the guide to step 20 when it is still earlier and saves the guide
        // data; a later index is left untouched.
        if ( app.appData.guideData.guideIndex < 20 ) {
            app.appData.guideData.guideIndex = 20;
            new SaveGuideDataCmd ( app ).Send ();
            app.appData.guideData.commit ();
        }

        app.updateSystem.regist ( this );
        // Runs once immediately so the countdown text is filled before the first per-second tick.
        secondUpdate ();

        return base.DoStart ();
    }

    public override RSG.IPromise DoStop () {
        app.updateSystem.unregist ( this );
        // Closing the screen also closes guide step 20 if it is still active, just as a buy click
        // does.
        if ( app.appData.guideData.isInStep ( 20 ) ) {
            app.appData.guideData.closeIndex = 20;
            new SaveGuideDataCmd ( app ).Send ();
            app.appData.guideData.commit ();
        }
        Destroy ( gameObject );
        return base.DoStop ();
    }

    void OnRefreshClick () {

        GameConfig config = app.configData.gameConfig[ 82 ];
        // Refreshes stop once refreshCount reaches gameConfig[82].Value; at the cap only a tip is
        // shown.
        if ( app.appData.shopItemsData.refreshCount >= config.Value ) {
            app.tipsSystem.Show ( AppData.languageData.GetString ( "ad_countTip" ) );
            return;
        }

        // With ads removed the refresh command is sent directly, skipping the video and both of
        // its events.
        if ( app.adSystem.IsAdWipe () ) { //去除广告
            new RefreshShopItemsCmd ( app ).Send ().Then ( v => {
                OnRefreshShop ();
            } );
            return;
        }
        //播放广告
        app.cpsSystem.EventRequest ( "12003", "1" );

        app.adSystem.PlayRewardedVideoAd ( 1, ( bool isOver, int adType ) => {
            if ( isOver ) {
                app.cpsSystem.EventRequest ( "12004", "1" );
                new RefreshShopItemsCmd ( app ).Send ().Then ( v => {
                    OnRefreshShop ();
                } );
            }
        } );
    }

    void OnRefreshShop () {

        ShopItemInfo item = new ShopItemInfo ();
        for ( int i = 0; i < ShopList.Count; i++ ) {
            var mediator = ShopList[ i ];
            item = app.appData.shopItemsData.shopItemDatas.Find ( ( ShopItemInfo shopItem ) => {
                return shopItem.config.Pos == i;
            } );

            mediator.SetData ( item );
        }
    }

    void OnTimeChange ( object[] args ) {
        secondUpdate ();
    }

    /// <summary>
    /// Nothing happens per frame; the countdown only needs the per-second callback.
    /// </summary>
    public void frameUpdate ( float delta ) {
    }

    public void secondUpdate () {
        // The times are treated as milliseconds and multiplied by 10000 to get 100 ns ticks. For
        // example, a 90000 ms difference becomes 900000000 ticks, which is 90 seconds.
        TimeSpan timeSpan = new TimeSpan ( ( app.appData.shopItemsData.limitTime - app.updateSystem.localTime )
            * 10000 );
        string showTime = Utils.clockFormat ( ( int ) timeSpan.TotalSeconds, true );
        // Once the deadline has passed, a new one is set gameConfig[7].Value seconds ahead, the
        // new remaining time is shown and the items are refreshed.
        if ( timeSpan.TotalSeconds < 0 ) {
            app.appData.shopItemsData.limitTime = app.updateSystem.localTime +
                app.configData.gameConfig[ 7 ].Value * 1000;
            timeSpan = new TimeSpan ( ( app.appData.shopItemsData.limitTime - app.updateSystem.localTime )
                * 10000 );
            showTime = Utils.clockFormat ( ( int ) timeSpan.TotalSeconds, true );

            LimitTime.text = showTime;
            new RefreshShopItemsCmd ( app ).Send ().Then ( v => {
                OnRefreshShop ();
            } );
        } else {
            LimitTime.text = showTime;
        }
    }

    void OnCloseClick () {
        app.cpsSystem.EventRequest ( "12002", "1" );
        stage.RemoveBean ( system );
    }
}
