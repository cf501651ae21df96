/*
 * Settings panel. DoInit wires buttons to handlers, hides the privacy and service buttons per
 * platform info, and shows the current music and sound state. Toggles write straight to
 * audioSystem; close removes the whole setting system; the service button asks SettingSystem to
 * open the contact panel; redeem input is checked against three constant codes, each granting its
 * box rewards once per device.
 */
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingMediator : BaseMediator
{
    [SerializeField] Button btnClose = null;
    [SerializeField] Button btnService = null;
    [SerializeField] Button btnPrivacy = null;
    [SerializeField] Text versions;

    [SerializeField] Button btnExchange = null;
    [SerializeField] InputField code = null;

    [SerializeField] Toggle Music = null;
    [SerializeField] GameObject MusicClose = null;
    [SerializeField] GameObject MusicOpen = null;

    [SerializeField] Toggle Sound = null;
    [SerializeField] GameObject SoundClose = null;
    [SerializeField] GameObject SoundOpen = null;


    /// <summary>
    /// Each code string is also the local-storage key of its redeemed flag.
    /// </summary>
    const string App666 = "CJ666";
    const string App777 = "CJ777";
    const string App888 = "CJ888";

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(btnClose, OnCloseBtnClick);
        app.touchSystem.Regist(btnService, OnServiceBtnClick);
        app.touchSystem.Regist(btnPrivacy, OnPrivacyBtnClick);

        app.touchSystem.Regist(btnExchange, OnExchangeClick);


        btnPrivacy.gameObject.SetActive(app.platformSystem.platformInfo.IsHavePrivacy);
        btnService.gameObject.SetActive(app.platformSystem.platformInfo.IsShowSeviceBtn);

        app.touchSystem.Regist(Music, onMusicChanged);
        app.touchSystem.Regist(Sound, onSoundChanged);
        Music.isOn = app.audioSystem.MusicOn;
        Sound.isOn = app.audioSystem.SoundOn;
        // The handlers are called directly so the open/close icons and audio flags match the
        // stored state when the panel opens, whatever assigning isOn triggers.
        onMusicChanged(app.audioSystem.MusicOn);
        onSoundChanged(app.audioSystem.SoundOn);
        versions.text = Application.version;
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    void OnCloseBtnClick()
    {
        // Removes the owning system from the stage, not just this mediator, unlike
        // ServiceMediator's close.
        stage.RemoveBean(system);
    }

    void OnServiceBtnClick()
    {
        (system as SettingSystem).showService();
    }

    void OnPrivacyBtnClick()
    {
        app.platformSystem.OpenPrivacy();
    }

    void onMusicChanged(bool isTrue)
    {
        // Exactly one of the open and close icons is active.
        MusicOpen.SetActive(isTrue);
        MusicClose.SetActive(!isTrue);
        app.audioSystem.MusicOn = isTrue;
    }

    void onSoundChanged(bool isTrue)
    {
        SoundOpen.SetActive(isTrue);
        SoundClose.SetActive(!isTrue);
        app.audioSystem.SoundOn = isTrue;
    }

    void OnExchangeClick()
    {

        var cd = code.text;
        // Matching is exact and case-sensitive; empty input and unknown codes only show a tip.
        if (string.IsNullOrEmpty(cd))
        {
            app.tipsSystem.Show("请输入兑换码");
            return;
        }
        else if (cd.Equals(App666))
        {
           var value = app.localStorageSystem.GetInt(App666, 0);
            // A stored nonzero value means already redeemed; a missing key reads as 0.
            if (value != 0)
            {
                app.tipsSystem.Show("您已经兑换过该激活码");
                return;
            }
            app.localStorageSystem.SetInt(App666, 1);
            app.cpsSystem.EventRequest("920002", "1");
            GetReward(1047);
        }
        else if (cd.Equals(App777))
        {
            var value = app.localStorageSystem.GetInt(App777, 0);
            if (value != 0)
            {
                app.tipsSystem.Show("您已经兑换过该激活码");
                return;
            }
            app.localStorageSystem.SetInt(App777, 1);
            app.cpsSystem.EventRequest("920003", "1");
            GetReward(1048);
        }
        else if (cd.Equals(App888))
        {
            var value = app.localStorageSystem.GetInt(App888, 0);
            if (value != 0)
            {
                app.tipsSystem.Show("您已经兑换过该激活码");
                return;
            }
            app.localStorageSystem.SetInt(App888, 1);
            app.cpsSystem.EventRequest("920004", "1");
            GetReward(1049);
        }
        else
        {
            app.tipsSystem.Show("请输入有效的兑换码");
        }
    }

    /// <summary>
    /// The item's Param lists box IDs; for each, box entries whose LevelRange is empty or contains
    /// the user's level are kept and one is picked by weight, and picks with ItemId 0 add nothing.
    /// The collected list is handed to a new RewardSystem added to the stage.
    /// </summary>
    void GetReward(int itemID)
    {
        RewardData data = new RewardData();
        data.rewardList = new List<RewardInfo>();
        data.animType = 0;
        var item = app.configData.itemConfig[itemID];
        for (int j = 0; j < item.Param.Count; j++)
        {
            RewardInfo reward = new RewardInfo();
            BoxConfig config = Utils.GetItemByWeight<BoxConfig>(app.configData.boxByBoxIdConfigs[item.Param[j]].FindAll(box => box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0));
            if (config.ItemId != 0)
            {
                reward.ItemId = config.ItemId;
                reward.Count = config.ItemNum;
                reward.Level = config.Level;
                reward.Quality = config.Quality;
                data.rewardList.Add(reward);
            }
        }
        stage.AddSystem(new RewardSystem(data));
    }
}
