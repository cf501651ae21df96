/*
 * Fills one leaderboard row from a RankInfo. The background depends on whether config is null.
 * Ranks 1 to 3 get a medal sprite and others get a text rank. The count column shows kills or wins
 * depending on the current RankType. The reward area shows the PreviewReward's diamonds and, when
 * present, its second reward item. RankMediator calls setData on each DoStart, and DoStop destroys
 * the row's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankItemMediator : BaseMediator
{
    [SerializeField]
    Image Bg;
    [SerializeField]
    Image RankIcon;
    [SerializeField]
    Text RankTxt;
    [SerializeField]
    Text RoleName;
    [SerializeField]
    Text Count;
    [SerializeField]
    Text Diamond;
    [SerializeField]
    Text Fragment;
    [SerializeField]
    Image FragmentQuality;
    [SerializeField]
    Image FragmentIcon;
    [SerializeField]
    Image Icon;
    [SerializeField]
    GameObject Reward;

    public override RSG.IPromise DoInit()
    {
        return base.DoInit();
    }

    public void setData(RankInfo data)
    {
        // A null config picks "TIAO1" and any other picks "TIAO2". RankMediator treats the entry
        // with a null config as the player's own.
        Bg.sprite = data.config == null ? app.assetSystem.loadRankAsset("TIAO1") : app.assetSystem.loadRankAsset("TIAO2");
        RankIcon.gameObject.SetActive(data.Rank <= 3);
        if (data.Rank <= 3)
        {
            RankIcon.sprite = app.assetSystem.loadRankAsset("no" + data.Rank);
            if (data.Rank == 1)
            {
                // Only the rank 1 medal has its y set to 8.5. Ranks 2 and 3 keep the icon's
                // current position.
                RankIcon.transform.localPosition = new Vector3(
                RankIcon.transform.localPosition.x,8.5f,0);
            }
            RankTxt.gameObject.SetActive(false);
        }
        else
        {
            // Ranks above 20 show the no-rank text instead of a number: 21 shows that text, while
            // 20 shows "20".
            if(data.Rank > 20)
            {
                RankTxt.text = "无排名";
            }
            else
            {
                RankTxt.text = data.Rank.ToString();
            }   
            RankIcon.gameObject.SetActive(false);
        }
        RoleName.text = data.Name;
        if (app.appData.rankData.RankType == RankType.Kill)
        {
            Count.text = data.KillCount.ToString();
        }
        else
        {
            Count.text = data.WinCount.ToString();
        }
        RankRewardConfig config = app.configData.rankRewardConfigs.Find(r => r.ID == data.PreviewReward);
        if(config == null)
        {
            Reward.gameObject.SetActive(false);
            return;
        }
        Reward.gameObject.SetActive(true);
        // Nums[0] is the diamond amount. Rewards[1] and Nums[1] give the second reward item, which
        // is looked up in itemConfig for its quality background and icon.
        Diamond.text = config.Nums[0].ToString();
        if (config.Rewards.Count > 1)
        {
            ItemConfig itemConfig = app.configData.itemConfig[config.Rewards[1]];
            Fragment.text = config.Nums[1].ToString();
            FragmentQuality.sprite = app.assetSystem.LoadItemQualityBgAsset(itemConfig.Quality);
            FragmentIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
        }
        else
        {
            Fragment.text = "";
            FragmentQuality.gameObject.SetActive(false);
            FragmentIcon.gameObject.SetActive(false);
            Icon.gameObject.SetActive(false);
        }
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
		Destroy(gameObject);
        return base.DoStop();
    }
}
