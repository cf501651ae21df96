/*
 * Runs the leaderboard screen. DoInit builds 20 rows, titles the count column by RankType and
 * registers the close and claim buttons. DoStart fills the rows from the Warrior list of the
 * current RankType, finds the player's own entry (the one with a null config) and listens for its
 * REWARD_CHANGE. OnRewardChange redraws the self panel, the claim badge and the default reward
 * display. Claiming sends GetRankRewardCmd, then plays the diamond effect and commits user info.
 */
using RSG;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankMediator : BaseMediator
{
    [SerializeField] private CurrencyViewMediator currenctMediator;

    [SerializeField]
    RectTransform adapter;
    [SerializeField]
    Button btnClose;
    [SerializeField]
    GameObject preItem;
    [SerializeField]
    GameObject content;
    [SerializeField]
    Image SelfRankIcon;
    [SerializeField]
    Text SelfRankTxt;
    [SerializeField]
    Text SelfCount;
    [SerializeField]
    Text SelfDiamond;
    [SerializeField]
    Text SelfFragment;
    [SerializeField]
    Image SelfFragmentQuality;
    [SerializeField]
    Image SelfFragmentIcon;
    [SerializeField]
    Image FragmentIcon;
    [SerializeField]
    GameObject SelfReward;
    [SerializeField]
    Image FragmentQuality_Default;
    [SerializeField]
    Image FragmentIcon_Default;
    [SerializeField]
    Text RankReward;

    [SerializeField]
    Button BtnReward;
    [SerializeField]
    Text CountName;
    [SerializeField]
    Text LastRewardTxt;
    [SerializeField]
    Image LastReward;

    private RoleInfo currentRole;
    private List<RankItemMediator> mediators = new List<RankItemMediator>();
    /// <summary>
    /// currentRankInfo is the player's own entry, found again on each DoStart and observed for
    /// reward changes.
    /// </summary>
    private RankInfo currentRankInfo;
    /// <summary>
    /// defaultRankInfo is the first row's entry; its PreviewReward feeds the default reward
    /// display.
    /// </summary>
    private RankInfo defaultRankInfo;
    public override RSG.IPromise DoInit()
    {
        currentRole = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.roldId);

        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        // Detaching removes whatever the prefab's content already holds, so only the rows built
        // below remain.
        content.transform.DetachChildren();

        // Twenty rows are built, matching the cutoff above which a rank shows as unranked.
        for (int i = 0; i < 20; i++)
        {
            var item = Instantiate(preItem, content.transform).GetComponent<RankItemMediator>();
            system.AddMediator(item);
            mediators.Add(item);
            item.transform.localScale = Vector3.one;
        }
        system.AddMediator(currenctMediator);
        if(app.appData.rankData.RankType == RankType.Kill)
        {
            CountName.text = "击杀数";
        }
        else
        {
            CountName.text = "吃鸡数";
        }
        app.touchSystem.Regist(btnClose, onCloseClick);
        app.touchSystem.Regist(BtnReward, OnRewardClick);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        if(currentRankInfo != null){
            unregist(currentRankInfo, RankInfo.REWARD_CHANGE, OnRewardChange);
        }
        currentRankInfo = null;
        // Only the Warrior career list of the selected RankType is shown. Rows are filled by
        // index, so the list needs at least as many entries as there are rows.
        List<RankInfo> ranks = app.appData.rankData.rankByType[app.appData.rankData.RankType][CareerType.Warrior];
        // Find returns the first entry whose config is null, or null if there is none.
        currentRankInfo = ranks.Find(r => r.config == null);
        for (int i = 0; i < mediators.Count; i++)
        {
            mediators[i].setData(ranks[i]);
            if(i == 0)
            {
                defaultRankInfo = ranks[i];
            }
        }
        // The listener is registered only when an own entry exists.
        if (currentRankInfo != null)
        {
            regist(currentRankInfo, RankInfo.REWARD_CHANGE, OnRewardChange);
        }
        // Calling once with null draws the self panel right away instead of waiting for a change
        // event.
        OnRewardChange(null);
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        // Unsubscribing before the view is destroyed keeps later reward changes from reaching this
        // mediator.
        if (currentRankInfo != null)
        {
            unregist(currentRankInfo, RankInfo.REWARD_CHANGE, OnRewardChange);
        }
        Destroy(gameObject);
        return base.DoStop();
    }


    void OnRewardChange(params object[] args)
    {
        SelfRankIcon.gameObject.SetActive(currentRankInfo.Rank <= 3);
        if (currentRankInfo.Rank <= 3)
        {
            SelfRankIcon.sprite = app.assetSystem.loadRankAsset("no" + currentRankInfo.Rank);
            SelfRankTxt.gameObject.SetActive(false);
        }
        else
        {
            SelfRankIcon.gameObject.SetActive(false);
            if (currentRankInfo.Rank > 20)
            {
                SelfRankTxt.text = "无排名";
            }
            else
            {
                SelfRankTxt.text = currentRankInfo.Rank.ToString();
            }
        }
        if (app.appData.rankData.RankType == RankType.Kill)
        {
            SelfCount.text = currentRankInfo.KillCount.ToString();
        }
        else
        {
            SelfCount.text = currentRankInfo.WinCount.ToString();
        }
        RankRewardConfig config;
        // A nonzero LastRewardId means a settled reward is waiting. It takes priority over
        // PreviewReward in the self panel.
        if(currentRankInfo.LastRewardId != 0)
        {
            config = app.configData.rankRewardConfigs.Find(r => r.ID == currentRankInfo.LastRewardId);
        }
        else
        {
            config = app.configData.rankRewardConfigs.Find(r => r.ID == currentRankInfo.PreviewReward);
        }
        
        if (config == null)
        {
            SelfReward.gameObject.SetActive(false);
        }
        else
        {
            SelfReward.gameObject.SetActive(true);
            SelfDiamond.text = config.Nums[0].ToString();
            if (config.Rewards.Count > 1)
            {
                ItemConfig itemConfig = app.configData.itemConfig[config.Rewards[1]];
                SelfFragment.text = config.Nums[1].ToString();
                SelfFragmentQuality.sprite = app.assetSystem.LoadItemQualityBgAsset(itemConfig.Quality);
                SelfFragmentIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
            }
            else
            {
                SelfFragment.text = "";
                SelfFragmentQuality.gameObject.SetActive(false);
                SelfFragmentIcon.gameObject.SetActive(false);
                FragmentIcon.gameObject.SetActive(false);
            }
        }
        // The claim button shows only when LastRewardId is nonzero.
        BtnReward.gameObject.SetActive(currentRankInfo.LastRewardId != 0);
        if (BtnReward.gameObject.activeSelf)
        {
            // The settled reward's own Rank picks the corner badge. Ranks 1 to 3 use a
            // "jiaobiao_no" sprite, and higher ranks are written out, e.g. 7 gives "第7名".
            if (config.Rank <= 3)
            {
                LastReward.gameObject.SetActive(true);
                LastRewardTxt.gameObject.SetActive(false);
                LastReward.sprite = app.assetSystem.loadRankAsset("jiaobiao_no" + config.Rank);
            }
            else
            {
                LastReward.gameObject.SetActive(false);
                LastRewardTxt.gameObject.SetActive(true);
                LastRewardTxt.text = "第" + config.Rank + "名";
            }
        }
        else
        {
            LastReward.gameObject.SetActive(false);
            LastRewardTxt.gameObject.SetActive(false);
        }
        // The default reward display uses the first row's PreviewReward and reads its second
        // reward item, Rewards[1].
        config = app.configData.rankRewardConfigs.Find(r => r.ID == defaultRankInfo.PreviewReward);
        ItemConfig itemConfig1 = app.configData.itemConfig[config.Rewards[1]];
        RankReward.text = itemConfig1.Name;
        FragmentQuality_Default.sprite = app.assetSystem.LoadItemQualityBgAsset(itemConfig1.Quality);
        FragmentIcon_Default.sprite = app.assetSystem.LoadItemIconAsset(itemConfig1.Icon);
    }

	private void onCloseClick () {
		// Removing this system from the stage closes the screen and leads to DoStop.
		stage.RemoveBean(system);
	}

    private void OnRewardClick()
    {
        // Without a settled reward, a not-yet-settled tip is shown instead of sending the command.
        if(currentRankInfo.LastRewardId != 0)
        {
            // The own entry is passed to the command. After it resolves, diamonds fly from the
            // button's position and committing userInfo notifies its listeners.
            new GetRankRewardCmd(app).Send(new object[] { currentRankInfo }).Then(v =>
            {
                app.appData.userInfo.ShowDiamondEffect(BtnReward.transform.position);
                app.appData.userInfo.commit();
            });
        }
        else
        {
            app.tipsSystem.Show("还未到结算时间！");
        }  
    }
}
