/*
 * Holds the widgets of one reward cell. FlightBoxRewardMediator fills and toggles them directly,
 * and the lifecycle methods only defer to the base class.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class FlightBoxRewardItemMediator : BaseMediator
{
    public Image ImgIcon;
    public Text TextNum;
    public Image QualityBg;
    public Image ImgQuality;
    public Text lvTxt;

    public GameObject rare;

    public override IPromise DoInit()
    {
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
}
