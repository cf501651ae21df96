/*
 * Base class for one guide step screen, driven by events on guideData. On init, it adjusts for the
 * notch and banner, then registers for show-guide, close-guide and close-all. It shows or hides
 * itself when an event's first argument matches its step, while close-all hides it in every case.
 * The optional jump button calls jumpToStep(20) and closeAll, then commits and saves the guide
 * data.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class UIStepBase : BaseMediator
{
    public string StepName;
    [SerializeField]
    private bool isAdapterNotch = true;
    [SerializeField]
    private bool isAdapterBanner = true;
    private void Reset()
    {
        StepName = gameObject.name;
        // Reset runs when the component is added or reset in the editor. A name like "Step3" gives
        // step 3, and a name that is not "Step" followed by digits makes int.Parse throw.
        step = int.Parse(gameObject.name.Replace("Step", ""));
        if(transform.Find("jump") != null)
        {
            jump = transform.Find("jump").GetComponent<Button>();
        }
    }
    [SerializeField]
    protected Button jump;
    [SerializeField]
    protected int step;
    public override IPromise DoInit()
    {
        if (isAdapterNotch)
        {
            // The top is moved by the notch height and the bottom by the banner height, unless
            // either is turned off in the inspector.
            ScreenAdapter.TopAddAdapter(GetComponent<RectTransform>(), -Config.NotchHeight);
        }
        if (isAdapterBanner)
        {
            ScreenAdapter.BottomAdapter(GetComponent<RectTransform>(), -Config.BannerHeight);
        }
        regist(app.appData.guideData, "show-guide", showGuide);
        regist(app.appData.guideData, "close-guide", close);
        regist(app.appData.guideData, "close-all", closeSelf);
        if(jump!= null)
        {
            
            app.touchSystem.Regist(jump, jumpAll);
        }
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

    protected virtual void showGuide(object[] obj)
    {
        // obj[0] must be a boxed int; any other type makes the cast throw InvalidCastException.
        int index = (int)obj[0];
        if (IsThisStep(index))
        {
            gameObject.SetActive(true);
        }
    }

    protected virtual void close(object[] obj)
    {
        int index = (int)obj[0];
        if (IsThisStep(index))
        {
            closeSelf(obj);
        }
    }

    protected virtual void closeSelf(object[] obj)
    {
        gameObject.SetActive(false);
    }

    protected virtual bool IsThisStep(int index)
    {
        return index == step;
    }

    void jumpAll()
    {
        app.appData.guideData.jumpToStep(20);
        app.appData.guideData.closeAll();
        app.appData.guideData.commit();
        new SaveGuideDataCmd(app).Send();
    }
}
