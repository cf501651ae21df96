/*
 * Drives the flying box cycle from a per-second tick. Outside the guide a countdown runs; at zero
 * the box is shown, counting pauses, and FlightBox is told to call OnActionOver ten seconds later.
 * Either that call or a click flags start-update-time on the shared FlightBoxData, and its
 * listener hides the box and resumes counting. A click also opens the reward panel.
 */
using System;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class FlightBoxMediator : BaseMediator, UpdateAble
{
    #region UI
    [SerializeField]
    private RectTransform box;
    [SerializeField]
    private Button BtnBox;
    [SerializeField]
    private FlightBox flightBox;
    #endregion

    private const float INTERVAL_TIME = 60;
    /// <summary>
    /// Starts at 0, so the first tick after DoStart drops it to -1 and shows the box at once; after
    /// that each round waits 60 ticks.
    /// </summary>
    private float timer;
    private bool isUpdate = true;

    private FlightBoxData flightBoxData;

    public override IPromise DoInit()
    {
        flightBoxData = systemData as FlightBoxData;

        app.touchSystem.Regist(BtnBox, OnBtnBoxClick);

        regist(flightBoxData, FlightBoxData.START_UPDATE_TIME, startUpdateTime);
        system.AddMediator(flightBox);

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.updateSystem.regist(this);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.updateSystem.unregist(this);

        unregist(flightBoxData, FlightBoxData.START_UPDATE_TIME, startUpdateTime);
        Destroy(gameObject);
        return base.DoStop();
    }

    public void frameUpdate(float delta)
    {

    }

    public void secondUpdate()
    {
        if (app.appData.guideData.isGuide)
        {
            return;
        }
        if (isUpdate)
        {
            // Decrements once per secondUpdate, so INTERVAL_TIME counts seconds, not frames.
            timer--;
        }
        if (timer <= 0)
        {
            isUpdate = false;
            timer = INTERVAL_TIME;
            BoxAction();
        }
    }

    private void startUpdateTime(object[] obj)
    {
        isUpdate = true;
        BoxStopAction();
    }

    private void OnBtnBoxClick()
    {
        app.cpsSystem.EventRequest("100016", "1");

        flightBoxData.StartUpdateTime();
        flightBoxData.commit();

        var view = UnityEngine.Object.Instantiate(app.assetSystem.LoadGameObject("FlightBox/Prefabs/FlightBoxReward"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        system.AddMediator(view.GetComponent<FlightBoxRewardMediator>());
    }

    private void BoxAction()
    {
        box.gameObject.SetActive(true);
        // The call goes by method name, so renaming OnActionOver would stop the box from being
        // hidden automatically.
        flightBox.Invoke("OnActionOver", 10f);
    }
    private void BoxStopAction()
    {
        box.gameObject.SetActive(false);
    }
}
