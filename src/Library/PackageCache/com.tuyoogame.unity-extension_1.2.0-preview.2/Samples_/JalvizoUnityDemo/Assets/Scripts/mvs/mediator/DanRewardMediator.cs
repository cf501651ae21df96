/*
 * Builds the dan reward screen. It applies the banner and notch adapters and registers the
 * embedded currency view. It then instantiates one DanItemMediator per dan entry and scrolls so
 * the user's current dan is in view.
 */
using UnityEngine;
using RSG;
using UnityEngine.UI;

public class DanRewardMediator : BaseMediator
{
	public RectTransform adapter;
	public Button BtnClose;
	public GameObject ItemContent;
    public GameObject DanItem;
    public CurrencyViewMediator currenctMediator;

    [SerializeField]
    private ScrollRect scrollView;

    public override IPromise DoInit()
	{
		ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
		ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
		app.touchSystem.Regist(BtnClose,OnCloseClick);
		
        system.AddMediator(currenctMediator);

        int counts = app.appData.danRewardData.list.Count;

        for (int i = 0; i < counts; i++)
        {
            DanItemMediator item = GameObject.Instantiate(DanItem, ItemContent.transform).GetComponent<DanItemMediator>();
            system.AddMediator(item);
            item.setData(app.appData.danRewardData.list[i]);
        }
        var showbackgroundsDLt = (float)scrollView.GetComponent<RectTransform>().rect.height / DanItem.GetComponent<RectTransform>().rect.height;
        // Visible rows are viewport height divided by row height. With 5 visible rows, 20 rows and
        // Dan 8, this gives 1 - 7/15 ≈ 0.53, while Dan 1 gives 1, the top.
        scrollView.GetComponent<ScrollRect>().verticalNormalizedPosition =1- Mathf.Min((app.appData.userInfo.Dan - 1) / (float)(counts - showbackgroundsDLt), 1);
        return base.DoInit();
	}


	public void OnCloseClick()
	{
        stage.RemoveBean(system);
    }

    public override IPromise DoStart ()
	{
		return base.DoStart ();
	}

	public override IPromise DoStop()
	{
		GameObject.Destroy (gameObject);
		return base.DoStop ();
	}
}
