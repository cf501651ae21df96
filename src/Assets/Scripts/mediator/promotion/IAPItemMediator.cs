/*
 * Drives one product tile in the store panel, which can be earned either by buying it or by
 * watching enough rewarded ads. Setting product binds the tile to its ProductInfo, subscribes to
 * that product's state changes and draws both the state and the ad progress at once. The
 * total-ad-count listener added in DoInit then keeps the progress bar current. Both handlers read
 * productInfo, so product must be set before any ad-count event arrives and before DoStop runs.
 * Each button sends a command, and on a "1" result it requests the product's reward and shows it
 * through a RewardSystem.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class IAPItemMediator : BaseMediator {
    [SerializeField]
    private Button Btn;

    [SerializeField]
    private Button BtnAdReward;

    [SerializeField]
    private GameObject Content;

    [SerializeField]
    private GameObject IapReceived;

    [SerializeField]
    private GameObject AdReceived;

    [SerializeField]
    private Image progress;

    [SerializeField]
    private Text progressTxt;


    private ProductInfo productInfo;

    public override IPromise DoInit() {
        app.touchSystem.Regist(Btn, BtnClick);

        app.touchSystem.Regist(BtnAdReward, BtnAdClick);

        app.appData.iapData.regist("TOTAL_AD_CHANGE", onADCountChange);

        return base.DoInit();
    }

    public override IPromise DoStart() {
        return base.DoStart();
    }

    public override IPromise DoStop() {
        productInfo.unregist("STATE_CHANGE", OnProductStateChange);

        app.appData.iapData.unregist("TOTAL_AD_CHANGE", onADCountChange);
        return base.DoStop();
    }

    /// <summary>
    /// Clamps progress to 1 and shows it as a percentage with two decimals, so 0.55 becomes
    /// "55.00%". The ad reward button is then shown only at full progress and only while neither
    /// reward path has been used.
    /// </summary>
    void onADCountChange(object[] args) {
        var vv = GetProgress();

        vv = vv > 1f ? 1 : vv;

        progress.fillAmount = vv;

        progressTxt.text = (vv * 100f).ToString("#0.00") + "%";

        if (productInfo.isAdReward == false && productInfo.isIapRewarded == false) {
            BtnAdReward.gameObject.SetActive(vv == 1f);
        }
    }

    /// <summary>
    /// Builds a piecewise-linear fill. steps are ascending cumulative ad-count thresholds, and pros
    /// gives the fill per ad inside each band, so both arrays must be the same length. For example,
    /// with product_1 and 30 ads, the first band adds 25*0.02=0.5, then 30 is within 50, so
    /// (30-25)*0.01=0.05 is added, giving 0.55. Zero ads returns 0 early, and any count at or past
    /// the last threshold returns exactly 1.
    /// </summary>
    private float GetProgressByStep(int[] steps, float[] pros) {
        if (app.appData.iapData.totalAdCount == 0) {
            return 0f;
        }

        if (app.appData.iapData.totalAdCount >= steps[steps.Length - 1]) {
            return 1f;
        }

        float m_FillAmout = 0f;
        for (int i = 0; i < steps.Length; i++) {
            if (app.appData.iapData.totalAdCount <= steps[i]) {
                if (i == 0) {
                    m_FillAmout += (app.appData.iapData.totalAdCount) * pros[i];
                    break;
                }

                m_FillAmout += (app.appData.iapData.totalAdCount - steps[i - 1]) * pros[i];
                break;
            }
            else {
                if (i == 0) {
                    m_FillAmout += steps[i] * pros[i];
                }
                else {
                    m_FillAmout += (steps[i] - steps[i - 1]) * pros[i];
                }
            }
        }

        return m_FillAmout;
    }

    /// <summary>
    /// For product_1 the band weights add up to exactly 1.0 at 150 ads. product_4 grows by 0.04 per
    /// ad and needs clamping by the caller. Any unlisted product counts as already full.
    /// </summary>
    private float GetProgress() {
        switch (productInfo.productId) {
            case "product_4":
                return app.appData.iapData.totalAdCount * 0.04f;
            case "product_1":
               return GetProgressByStep(new[] { 25, 50, 100, 150 }, new[] { 0.02f, 0.01f, 0.003f, 0.002f });
            case "product_3":
                return GetProgressByStep(new[] { 25, 50, 100, 150, 250, 450, 750 }, new[] { 0.008f, 0.004f, 0.002f, 0.002f, 0.002f, 0.001f, 0.0003f });
            case "product_2":
                return GetProgressByStep(new[] { 25, 50, 100, 150, 250, 450, 750, 950, 1150, 1450 }, new[] { 0.0052f, 0.0032f, 0.0016f, 0.0016f, 0.0008f, 0.0005f, 0.0005f, 0.0005f, 0.0005f, 0.0003f });
        }

        return 1f;
    }

    /// <summary>
    /// Gives the ad-count target from gameConfig used by OnProductStateChange. The ad button is
    /// also toggled by onADCountChange, which uses the progress curve instead. An unlisted product
    /// returns 1, so a single ad meets its target.
    /// </summary>
    private float GetTotalCountByProduct() {
        switch (productInfo.productId) {
            case "product_3":
                return app.configData.gameConfig[94].Value;
            case "product_4":
                return app.configData.gameConfig[90].Value;
            case "product_2":
                return app.configData.gameConfig[93].Value;
            case "product_1":
                return app.configData.gameConfig[91].Value;            
        }

        return 1f;
    }

    private string _product;
    /// <summary>
    /// Rebinds productInfo and subscribes to its state changes. It then runs both refresh handlers
    /// right away, so the tile is correct before any event fires.
    /// </summary>
    public string product {
        set {
            _product = value;
            productInfo = app.appData.iapData.GetProductByProductId(product);
            productInfo.regist("STATE_CHANGE", OnProductStateChange);
            OnProductStateChange(null);

            onADCountChange(null);
        }

        get { return _product; }
    }

    /// <summary>
    /// Btn stays usable only while the product is unclaimed by either path. For the panels, a
    /// bought reward takes priority over an ad reward, which takes priority over the normal
    /// content.
    /// </summary>
    private void OnProductStateChange(object[] list) {
        Btn.enabled = productInfo.isAdReward == false && productInfo.isIapRewarded == false;

        // GetTotalCountByProduct returns a float, so the division is not integer division: 12 ads
        // against a target of 25 gives 0.48, which keeps the button hidden.
        BtnAdReward.gameObject.SetActive(productInfo.isAdReward == false && productInfo.isIapRewarded == false && (app.appData.iapData.totalAdCount / GetTotalCountByProduct()) >= 1f);

        if (productInfo.isIapRewarded == true) {
            Content.SetActive(false);
            IapReceived.SetActive(true);
            AdReceived.SetActive(false);

            return;
        }

        if (productInfo.isAdReward == true) {
            Content.SetActive(false);
            IapReceived.SetActive(false);
            AdReceived.SetActive(true);
            return;
        }

        Content.SetActive(true);
        IapReceived.SetActive(false);
        AdReceived.SetActive(false);
    }

    /// <summary>
    /// Maps each known product to its tracking code. Any other product reports nothing.
    /// </summary>
    private void ReportBuyEvent() {
        switch (product) {
            case "product_3":
                app.platformSystem.CpsReport("910004", "1");
                break;
            case "product_1":
                app.platformSystem.CpsReport("910002", "1");
                break;
            case "product_2":
                app.platformSystem.CpsReport("910003", "1");
                break;
            case "product_4":
                app.platformSystem.CpsReport("910015", "1");
                break;
        }
    }

    private void ReportSuccessEvent() {
        switch (product) {
            case "product_3":
                app.platformSystem.CpsReport("910007", "1");
                app.platformSystem.reportEvent("charge_3");
                app.platformSystem.reportEvent("charge_anyone");
                break;
            case "product_1":
                app.platformSystem.CpsReport("910005", "1");
                app.platformSystem.reportEvent("charge_1");
                app.platformSystem.reportEvent("charge_anyone");
                break;
            case "product_2":
                app.platformSystem.CpsReport("910006", "1");
                app.platformSystem.reportEvent("charge_2");
                app.platformSystem.reportEvent("charge_anyone");
                break;
            case "product_4":
                app.platformSystem.CpsReport("910016", "1");
                app.platformSystem.reportEvent("charge_4");
                app.platformSystem.reportEvent("charge_anyone");
                break;
        }
    }

    private void ReportAdSuccessEvent() {
        switch (product) {
            case "product_3":
                app.platformSystem.CpsReport("910037", "1");
                break;
            case "product_1":
                app.platformSystem.CpsReport("910035", "1");
                break;
            case "product_2":
                app.platformSystem.CpsReport("910036", "1");
                break;
            case "product_4":
                app.platformSystem.CpsReport("910038", "1");
                break;
        }
    }

    /// <summary>
    /// Gives the price passed to BuyProductCmd. An unlisted product gets 0.
    /// </summary>
    private int GetPrice() {
        switch (product) {
            case "product_3":
                return 30;
            case "product_1":
                return 6;
            case "product_2":
                return 58;
            case "product_4":
                return 1;
        }

        return 0;
    }

    /// <summary>
    /// The button is disabled before sending so a second tap cannot request the ad reward twice.
    /// The command result is compared as the string "1".
    /// </summary>
    void BtnAdClick() {
        BtnAdReward.interactable = false;

        new RewardProductCmd(app).Send(product).Then(v => {
            if (v.ToString() == "1") {
                ReportAdSuccessEvent();

                // Only a RewardData result opens the reward display; any other result is ignored.
                new IAPProductCmd(app).Send(product).Then(data => {
                    if (data is RewardData) {
                        stage.AddSystem(new RewardSystem(data as RewardData));
                    }
                });
            }
        });
    }

    /// <summary>
    /// The purchase attempt is reported before anything else, then the button is locked until the
    /// result comes back.
    /// </summary>
    void BtnClick() {
        ReportBuyEvent();
        Btn.interactable = false;

        new BuyProductCmd(app).Send(product, GetPrice()).Then(v => {
            if (v.ToString() == "1") {
                ReportSuccessEvent();
                app.tipsSystem.Show(AppData.languageData.GetString("iap_successTip"));
                // The received panel is shown straight away, without waiting for a state-change
                // event from the product.
                Content.SetActive(false);
                IapReceived.SetActive(true);

                new IAPProductCmd(app).Send(product).Then(data => {
                    if (data is RewardData) {
                        stage.AddSystem(new RewardSystem(data as RewardData));
                    }
                });
            }
            else {
                // Only a failed purchase unlocks the button again so the player can retry.
                Btn.interactable = true;
                app.tipsSystem.Show(AppData.languageData.GetString("iap_errorTip"));
            }
        });
    }
}
