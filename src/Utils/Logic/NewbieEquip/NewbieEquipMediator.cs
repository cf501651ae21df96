/*
 * Previews the newbie equipment pack and claims it after a finished rewarded video. DoInit reads
 * the same config as GetNewbieEquipCmd, 1020 plus the claim count, and fills one card per box id
 * from each box's first entry. The claim itself draws by weight, so the granted items can differ
 * from the preview. A claim adds a RewardSystem with the result and then removes this system.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;
using System.Collections.Generic;

public class NewbieEquipMediator : BaseMediator
{
    public Text Title;
    public Image Desc;
    public List<NewbieItemMediator> list;
    public Button BtnNormal;
    public Button BtnClose;
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnNormal,BtnNormalClick);
        app.touchSystem.Regist(BtnClose,BtnCloseClick);
        var config = app.configData.itemConfig[1020+app.appData.userInfo.newbieEquipTime];
        for (int i = 0; i < list.Count; i++)
        {
            // Cards past the number of box ids are hidden; box ids past the number of cards are
            // not previewed.
            if (config.Param.Count > i)
            {
                var equips = app.configData.boxByBoxIdConfigs[config.Param[i]];
                var item = app.configData.itemConfig[equips[0].ItemId];
                list[i].QualityBG.sprite = app.assetSystem.LoadItemQualityBgAsset(equips[0].Quality);
                list[i].QualityName.sprite = app.assetSystem.LoadItemQualityAsset(equips[0].Quality);
                list[i].Icon.sprite = app.assetSystem.LoadItemIconAsset(item.Icon);
                list[i].Lv.text = equips[0].Level + "级";
                list[i].gameObject.SetActive(true);
            }
            else
            {
                list[i].gameObject.SetActive(false);
            }
        }
        // The description sprite follows the claim count; e.g. no earlier claims loads "desc_0".
        Desc.sprite = app.assetSystem.loadNewbieEquipAsset("desc_"+app.appData.userInfo.newbieEquipTime);
        Title.text = config.Name;
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.cpsSystem.EventRequest("100012",  "1");
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(this.gameObject);
        return base.DoStop();
    }
    void BtnCloseClick()
    {
        stage.RemoveBean(system);
    }

    void BtnNormalClick()
    {
        var adId = app.configData.gameConfig[97].Value;
        app.adSystem.PlayRateVideoAd(adId,1,(isOver, adType) => {
            if (isOver)
            {
                GetReward();
            }});
    }
    void GetReward()
    {
        app.cpsSystem.EventRequest("100013",  "1");
        // The RewardSystem is added before this popup removes itself, once the command resolves.
        new GetNewbieEquipCmd(app).Send().Then((rewardData) =>
        {
            stage.AddSystem(new RewardSystem(rewardData as RewardData));

            stage.RemoveBean(system);
        });
    }
}
