/*
 * Renders one dan row and claims its reward. setData picks a look by comparing userInfo.Dan with
 * the entry's config ID: Dan below the ID is locked and gray, Dan equal to it is the enlarged
 * current dan, and Dan above it is a passed dan. Within reached rows, the claim state toggles
 * highlight, red point, finished mark and cover. OnRewardClick claims through GetDanRewardCmd,
 * opens a RewardSystem with the result and redraws the row with setData.
 */
using UnityEngine;
using RSG;
using UnityEngine.UI;

public class DanItemMediator : BaseMediator
{

    public Animation Effect;
    public Image DanIcon;
    public Text DanName;
    public GameObject CurrentDan;
    public Image Circle;
    public GameObject Pro;
    public GameObject HightLight;
    public Image RewardIcon;
    public GameObject Finished;
    public GameObject Redpoint;
    public GameObject Ad;
    public Text RewardName;
    public GameObject Cover;
    public GameObject Lock;
    public Button BtnReward;

    DanRewardInfo danRewardInfo;
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnReward, OnRewardClick);
        return base.DoInit();
    }
    public void setData(DanRewardInfo data)
    {
        danRewardInfo = data;
        DanIcon.sprite = app.assetSystem.LoadDanIconAsset(danRewardInfo.config.Icon, false);
        DanName.text = danRewardInfo.config.Name;

        // Only the first configured item and count are shown on the row.
        var itcfg = app.configData.itemConfig[danRewardInfo.config.Items[0]];
        RewardIcon.sprite = app.assetSystem.LoadItemIconAsset(itcfg.Icon);
        RewardName.text = $"{danRewardInfo.config.Nums[0]}";

        CurrentDan.SetActive(false);
        Lock.SetActive(app.appData.userInfo.Dan < danRewardInfo.config.ID);
        if (app.appData.userInfo.Dan >= danRewardInfo.config.ID)
        {

            Circle.sprite = app.assetSystem.LoadDanRewardSpriteAsset("circlestar_gold");
            HightLight.SetActive(!danRewardInfo.state);
            
            Redpoint.SetActive(!danRewardInfo.state);
            Finished.SetActive(danRewardInfo.state);
            Cover.SetActive(danRewardInfo.state);
            // Example with Dan 3: an unclaimed ID 3 gets scale 1.2, the effect and the current
            // marker. A claimed ID 2 shows finished and cover at scale 1, and ID 4 falls to the
            // locked branch.
            if (app.appData.userInfo.Dan == danRewardInfo.config.ID)
            {
                DanIcon.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                Effect.gameObject.SetActive(!danRewardInfo.state);
                Effect.Play();
                Circle.gameObject.SetActive(false);
                CurrentDan.SetActive(true);
            }
            else
            {
                DanIcon.transform.localScale = new Vector3(1f, 1f, 1f);
                Effect.gameObject.SetActive(false);
            }
        }
        else
        {
            DanIcon.transform.localScale = new Vector3(1f, 1f, 1f);
            Circle.sprite = app.assetSystem.LoadDanRewardSpriteAsset("circlestar_gray");
            Cover.SetActive(true);
            Pro.SetActive(false);
            Finished.SetActive(false);
            Redpoint.SetActive(false);
            HightLight.SetActive(false);
            Effect.gameObject.SetActive(false);
        }
        // The entry whose ID equals the list count hides Pro's parent; with IDs numbered from 1,
        // that is the final row.
        if(danRewardInfo.config.ID == app.appData.danRewardData.list.Count)
        {
            Pro.transform.parent.gameObject.SetActive(false);
        }
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        GameObject.Destroy(gameObject);
        return base.DoStop();
    }

    private void OnRewardClick()
    {
        // This check also stops repeat claims, because the command sets state to true.
        if (!danRewardInfo.state)
        {
            if (app.appData.userInfo.Dan >= danRewardInfo.config.ID)
            {
                new GetDanRewardCmd(app).Send(danRewardInfo)
                    .Then(v =>
                    {
                        var system = new RewardSystem(v as RewardData);
                        var ss = stage;
                        ss.AddSystem(system);
                        setData(danRewardInfo);
                    });
            }
        }
    }
}
