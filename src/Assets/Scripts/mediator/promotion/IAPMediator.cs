/*
 * Runs the store panel. On init it hands each product id in productsList to the item mediator at
 * the same index, so items must hold at least that many entries. It also offers one rewarded ad at
 * a time, capped per day by gameConfig[89], and a custom-amount purchase of product_5. The close
 * and leave buttons both remove the panel's system, and DoStop destroys the panel object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IAPMediator : BaseMediator {
    [SerializeField]
    private List<IAPItemMediator> items;

    [SerializeField]
    private Button Btn5;

    [SerializeField]
    private InputField input;

    [SerializeField]
    private Button BtnClose;

    [SerializeField]
    private Button BtnLeave;


    [SerializeField]
    private Button BtnAd;

    [SerializeField]
    private Text TotalAd;

    public override IPromise DoInit() {
        app.touchSystem.Regist(Btn5, Btn5Click);
        app.touchSystem.Regist(BtnClose, BtnCloseClick);
        app.touchSystem.Regist(BtnLeave, BtnCloseClick);
        app.touchSystem.Regist(BtnAd, OnAdClick);

        app.appData.iapData.regist("TODAY_AD_CHANGE", OnTodayAdChange);

        input.onValueChanged.AddListener(OnInputFieldValueChang);

        for (int i = 0; i < app.appData.iapData.productsList.Count; i++) {
            // Each item is added as a mediator before its product is set; setting product is what
            // binds and draws the tile.
            system.AddMediator(items[i]);
            items[i].product = app.appData.iapData.productsList[i];
        }

        return base.DoInit();
    }

    public override IPromise DoStart() {
        app.platformSystem.CpsReport("910001", "1");
        OnTodayAdChange(null);
        return base.DoStart();
    }

    public override IPromise DoStop() {
        app.appData.iapData.unregist("TODAY_AD_CHANGE",OnTodayAdChange);
        Destroy(gameObject);
        return base.DoStop();
    }

    void OnAdClick() {
        // Stops once today's count reaches the configured daily cap.
        if ( app.appData.iapData.todayAdCount >= app.configData.gameConfig[89].Value) {
            app.tipsSystem.Show("今日次数已达上限");
            return;
        }

        app.adSystem.PlayRewardedVideoAd(0, (isover, type) => {
            if (isover == true) {
                app.platformSystem.CpsReport("910040", "1");
                // Both counters rise together, then the data is committed and saved, so the
                // per-day limit and the item progress bars move in step.
                app.appData.iapData.todayAdCount += 1;
                app.appData.iapData.totalAdCount += 1;
                app.appData.iapData.commit();

                new SaveIapCmd(app).Send();
            }
        });
    }

    void OnTodayAdChange(object[] list) {
        TotalAd.text = string.Format(AppData.GetLangStr("iap_AdCount"), app.appData.iapData.todayAdCount, app.configData.gameConfig[89].Value);
    }

    /// <summary>
    /// Clears a lone "0", so an amount typed from empty cannot start with zero.
    /// </summary>
    void OnInputFieldValueChang(string inputInfo) {
        if (inputInfo == "0") {
            input.text = "";
        }
    }

    void Btn5Click() {
        if (string.IsNullOrEmpty(input.text)) {
            app.tipsSystem.Show(AppData.languageData.GetString("iap_inputTip"));
            return;
        }
        app.cpsSystem.EventRequest("910012", "1");

        // The raw input text is sent as the amount; only an empty field is rejected above.
        new BuyProductCmd(app).Send("product_5", input.text).Then(v => {
            if (v.ToString() == "1") {
                app.cpsSystem.EventRequest("910017", "1");
                app.platformSystem.reportEvent("charge_5");
                app.platformSystem.reportEvent("charge_anyone");
                app.tipsSystem.Show(AppData.languageData.GetString("iap_successTip"));
            } else {
                app.tipsSystem.Show(AppData.languageData.GetString("iap_errorTip"));
            }
        });
    }

    void BtnCloseClick() {
        stage.RemoveBean(system);
    }
}
