/*
 * Shows one row of the level reward list: a free reward and a video reward for one level ID, with
 * icons, counts, claim marks, red dots and box shake animations. setData binds a LevelRewardInfo,
 * derives the claim flags for hero rewards, draws the row through setLine, setImg and setRed, and
 * wires the claim buttons. After that, each "state-change" on the bound info redraws the row
 * through OnUpdateUI. Claims set state (free) or state2 (video) on the shared levelRewardData list
 * and send SaveLevelRewardCmd; when that resolves, a RewardSystem opens with the granted rewards.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using DG.Tweening;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using UnityEngine.UI;

public class LevelRewardItemMediator : BaseMediator
{
    [SerializeField]
    private LevelRewardInfo rewardData;
    [SerializeField]
    private Image icon_free;
    [SerializeField]
    private Image icon_video;
    [SerializeField]
    private Text num_free;
    [SerializeField]
    private Text num_video;
    [SerializeField]
    private Button btn_nomal;
    [SerializeField]
    private Button btn_video;
    [SerializeField]
    private GameObject red_free;
    [SerializeField]
    private GameObject red_video;
    [SerializeField]
    private GameObject line;
    [SerializeField]
    private Text levelNode;
    [SerializeField]
    private GameObject getBtnNode;

    [SerializeField] private Image cricleImage;
    
    [SerializeField] private Text unlockTxt;
    [SerializeField] private Text lockTxt;
    [SerializeField] private GameObject vedio_unlock;
    [SerializeField] private GameObject free_unlock;

    [SerializeField] private GameObject free_effect;
    [SerializeField] private GameObject vedio_effect;
    
    [SerializeField] private GameObject free_cover;
    [SerializeField] private GameObject vedio_cover;
    
    [SerializeField] private Image free_finish;
    [SerializeField] private Image vedio_finish;

    [SerializeField] private Animation effect;
    
    [SerializeField] private Animation boxShake1;
    [SerializeField] private Animation boxShake2;

    /// <summary>
    /// Wired in DoInit to BtnAllAdReceive; every row registers it, and the handler works on the
    /// shared list rather than on this row's reward.
    /// </summary>
    public Button btnOneKey;

    /// <summary>
    /// Cached "shake" clip states of the two box animations; setImg enables or rewinds them.
    /// </summary>
    private AnimationState shake1;
    private AnimationState shake2;
    public override RSG.IPromise DoInit()
    {
        app.touchSystem.Regist(btnOneKey, BtnAllAdReceive);
        return base.DoInit();
    }
    public void setData(LevelRewardInfo data)
    {
        // These lookups must come before setImg below, which reads shake1 and shake2.
        shake1 = boxShake1["shake"];
        shake2 = boxShake2["shake"];
        rewardData = data;
        // OnUpdateUI redraws the row on each "state-change" of this reward; it does not touch the
        // buttons.
        regist(rewardData, "state-change", OnUpdateUI);
        levelNode.text = rewardData.ID.ToString();
        // Only the first count of each side is shown here; for a hero reward, setImg later
        // overwrites both texts with a hero name.
        if (rewardData.config.LevelRewardNums.Count > 0)
        {
            num_free.text = rewardData.config.LevelRewardNums[0].ToString();
        }

        if (rewardData.config.VedioRewardNums.Count > 0)
        {
            num_video.text = rewardData.config.VedioRewardNums[0].ToString();
        }

        // CheckIsUnLocked gives the status of the hero in the first video slot, or -1 when that
        // slot is not a hero. Status 1 marks the free side claimed; status 2 or more marks both
        // sides claimed. For item rewards (-1), neither flag changes.
        if (CheckIsUnLocked() >= 1)
        {
            rewardData.state = true;
            if (CheckIsUnLocked() >= 2)
            {
                rewardData.state2 = true;
            }
        }

        setLine(rewardData);
        setImg(rewardData);
        setRed(rewardData);
        // Buttons are attached only once, here, so whether they work depends on the level reached
        // at bind time.
        registerBtn(rewardData);
    }

    private void OnUpdateUI(object[] args)
    {
        setLine(rewardData);
        setImg(rewardData);
        setRed(rewardData);
    }

    /// <summary>
    /// Toggles the claim covers, hero lock texts, red dots, glow effects and lock overlays. The
    /// result depends on the claim flags and on whether this level is reached, meaning its ID is at
    /// or below the player level.
    /// </summary>
    private void setRed(LevelRewardInfo data)
    {
        free_cover.SetActive(data.state);//通关遮罩
        vedio_cover.SetActive(data.state2);//通关遮罩
        // Hero texts show only while their side is unclaimed; for item rewards these texts are
        // left as they are.
        if (app.configData.roleConfig.ContainsKey(data.config.LevelReward[0]))
        {
            unlockTxt.gameObject.SetActive(!data.state);
            lockTxt.gameObject.SetActive(!data.state2);
        }
        // On a reached level, the dot and effect light each side that is still unclaimed; for
        // example, state true with state2 false lights only the video side. On an unreached level,
        // both lock overlays show and nothing is lit.
        if (data.ID <= app.appData.userInfo.level)
        {
            red_free.SetActive(!data.state);
            red_video.SetActive(!data.state2);
            free_effect.SetActive(!data.state);
            vedio_effect.SetActive(!data.state2);
            free_unlock.SetActive(false);
            vedio_unlock.SetActive(false);
        }
        else
        {
            red_free.SetActive(false);
            red_video.SetActive(false);
            free_effect.SetActive(false);
            vedio_effect.SetActive(false);
            free_unlock.SetActive(true);
            vedio_unlock.SetActive(true);
        }
    }

    /// <summary>
    /// Draws the level marker: a connecting line and lit circle for reached levels, a grey circle
    /// otherwise, and a finish mark for each claimed side.
    /// </summary>
    private void setLine(LevelRewardInfo data)
    {
        line.SetActive(data.ID <= app.appData.userInfo.level);
        // The one-key button appears only on the row whose ID equals the player level. It also
        // requires CheckReawardSate to find some reached level whose free reward is still
        // unclaimed.
        getBtnNode.SetActive(data.ID == app.appData.userInfo.level && CheckReawardSate());

        if (data.ID <= app.appData.userInfo.level)
        {
            cricleImage.sprite = app.assetSystem.LoadLevelRewardAsset("di_level");
            // The effect is played on every redraw but is visible only while the free side is
            // unclaimed.
            effect.gameObject.SetActive(!data.state);
            effect.Play();
        }
        else
        {
            cricleImage.sprite = app.assetSystem.LoadLevelRewardAsset("di_level_gray");
            effect.gameObject.SetActive(false);
        }
        
        free_finish.gameObject.SetActive(data.state);
        vedio_finish.gameObject.SetActive(data.state2);
    }

    /// <summary>
    /// Sets both reward icons from config. When the first free reward is a role, it shows hero
    /// icons and names; otherwise it shows item icons and shakes unclaimed chests on reached
    /// levels. With no free reward entries it returns at once, leaving the icons as they were.
    /// </summary>
    private void setImg(LevelRewardInfo data)
    {
        if (data.config.LevelReward.Count <= 0)
        {
            return;
        }

        ItemConfig itemConfig;
        // Only the first free reward decides the hero path; the video side is then also read from
        // roleConfig.
        if (app.configData.roleConfig.ContainsKey(data.config.LevelReward[0]))
        {
            //英雄图片
            var roleConfig = app.configData.roleConfig[data.config.LevelReward[0]];
            icon_free.sprite = app.assetSystem.LoadRoleIconAsset(roleConfig.Icon);
            icon_free.SetNativeSize();
            icon_free.transform.localPosition = new Vector3(10f, 22f, 1f);
            roleConfig = app.configData.roleConfig[data.config.VedioRewards[0]];
            icon_video.sprite = app.assetSystem.LoadRoleIconAsset(roleConfig.Icon);
            icon_video.SetNativeSize();
            icon_video.transform.localPosition = new Vector3(10f, 22f, 1f);
            //英雄名字
            num_free.text =roleConfig.Name;
            num_video.text = roleConfig.Name;
            //英雄不摇晃
            shake1.time = 0;
            boxShake1.Sample();
            shake1.enabled = false;
            shake2.time = 0;
            boxShake2.Sample();
            shake2.enabled = false;
            return;
        }

        //道具图片
        itemConfig = null;
        // On the item path, the free and video sides are checked separately, so an icon stays as
        // it was when its id is missing from itemConfig.
        if (app.configData.itemConfig.ContainsKey(data.config.LevelReward[0]))
        {
            itemConfig = app.configData.itemConfig[data.config.LevelReward[0]];
            icon_free.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
            icon_free.SetNativeSize();
            icon_free.transform.localPosition = new Vector3(10f, 22f, 1f);
            // A chest shakes only while reached and unclaimed; for example, a level 3 chest with
            // the player at level 5 and state false shakes. Once claimed, it is rewound and
            // stopped in the same way as on the hero path.
            if (itemConfig.Type == ItemType.Chest && data.ID <= app.appData.userInfo.level && !data.state)
            {
                shake1.enabled = true;
            }
            else
            {
                shake1.time = 0;
                boxShake1.Sample();
                shake1.enabled = false;
            }
        }

        if (app.configData.itemConfig.ContainsKey(data.config.VedioRewards[0]))
        {
            itemConfig = app.configData.itemConfig[data.config.VedioRewards[0]];
            icon_video.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
            icon_video.SetNativeSize();
            icon_video.transform.localPosition = new Vector3(10f, 22f, 1f);
            
            if (itemConfig.Type == ItemType.Chest && data.ID <= app.appData.userInfo.level && !data.state2)
            {
                shake2.enabled = true;
            }
            else
            {
                shake2.time = 0;
                boxShake2.Sample();
                shake2.enabled = false;
            }
        }
    }

    /// <summary>
    /// Listeners are added only when the level is already reached during setData; a row bound
    /// before that gets none later.
    /// </summary>
    private void registerBtn(LevelRewardInfo data)
    {
        if (data.ID <= app.appData.userInfo.level)
        {
            btn_nomal.onClick.AddListener(onFreeClick);
            btn_video.onClick.AddListener(onVideoClick);
        }
    }

    /// <summary>
    /// Ignores taps on an already claimed side, then sends the event 7100 plus config ID (ID 5
    /// gives "7105"). It then claims by the kind of the first free reward: items go through
    /// BtnReceiveClick with index 0, heroes through getRoleReward.
    /// </summary>
    private void onFreeClick()
    {
        if (rewardData.state)
        {
            return;
        }

        app.cpsSystem.EventRequest((7100 + rewardData.config.ID).ToString(), "1");

        if (app.configData.itemConfig.ContainsKey(rewardData.config.LevelReward[0]))
        {
            var itemConfig = app.configData.itemConfig[rewardData.config.LevelReward[0]];
            BtnReceiveClick((int)itemConfig.Type);
        }
        else if(app.configData.roleConfig.ContainsKey(rewardData.config.LevelReward[0]))
        {
            getRoleReward(false);
        }
    }

    /// <summary>
    /// Stops with a tip when the video hero has status 0; status -1, meaning an item reward,
    /// passes. Otherwise it plays a rewarded ad and claims only when the callback reports isOver,
    /// sending the event 7200 plus config ID first.
    /// </summary>
    private void onVideoClick()
    {
        if (rewardData.state2)
        {  
            return;
        }

        if (CheckIsUnLocked() == 0)
        {
            app.tipsSystem.Show("先解锁英雄");
            return;
        }
        
        app.adSystem.PlayRewardedVideoAd(
            1, (bool isOver, int adType) =>
            {
                if (isOver)
                {
                    app.cpsSystem.EventRequest((7200 + rewardData.config.ID).ToString(), "1");

                    if (app.configData.itemConfig.ContainsKey(rewardData.config.VedioRewards[0]))
                    {
                        var itemConfig = app.configData.itemConfig[rewardData.config.VedioRewards[0]];
                        BtnReceiveClick((int)itemConfig.Type,1);
                    }
                    else if(app.configData.roleConfig.ContainsKey(rewardData.config.VedioRewards[0]))
                    {
                        getRoleReward(true);
                    }
                }
            });
    }

    /// <summary>
    /// Returns the player's status for the hero in the first video slot, or -1 when that id is not
    /// in roleConfig. setData compares the result with 1 and 2, onVideoClick with 0.
    /// </summary>
    private int CheckIsUnLocked()
    {
        if (app.configData.roleConfig.ContainsKey(rewardData.config.VedioRewards[0]))
        {
            var roleId = rewardData.config.VedioRewards[0];
            var data = app.appData.roleData.GetRoleInfoById(roleId);
            return data.status;
        }
        return -1;
    }

    /// <summary>
    /// Grants one hero from the first entry of the chosen side. It marks the flag in the shared
    /// list, commits and saves; once the save resolves, it opens a RewardSystem with rewardParam 1
    /// for video and 0 for free.
    /// </summary>
    private void getRoleReward(bool isVideo)
    {
        var roleNum = isVideo ? rewardData.config.VedioRewardNums[0] : rewardData.config.LevelRewardNums[0];
        var roleId = isVideo ? rewardData.config.VedioRewards[0] : rewardData.config.LevelReward[0];

        var list = new List<RewardInfo>();
        var rewardInfo = new RewardInfo();
        rewardInfo.Count = new BigInteger(roleNum);
        rewardInfo.ItemId = roleId;
        list.Add(rewardInfo);
        if (isVideo)
        {
            // The shared list is indexed by ID - 1, so IDs must start at 1 and follow list order;
            // for example, ID 4 updates list[3].
            app.appData.levelRewardData.list[rewardData.ID - 1].state2 = true;
        }
        else
        {
            app.appData.levelRewardData.list[rewardData.ID - 1].state = true;
        }
        rewardData.commit();
        new SaveLevelRewardCmd(app).Send().Then((v) =>
        {
            RewardData data = new RewardData();
            data.rewardParam = isVideo ? 1 : 0;
            data.animType = 0;
            data.rewardList = list;
            stage.AddSystem(new RewardSystem(data));
        });
    }

    /// <summary>
    /// 道具领取
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    private void BtnReceiveClick(int type,int index = 0)
    {
        switch (type)
        {
            case 1:
            case 2:
            case 3:
            case 6:
                GetitemReward(index);
                break;
        }
    }

    /// <summary>
    /// Builds the reward list for one side. Each plain item entry is added as it is; a chest entry
    /// is expanded into rolled box contents through getRewardInfo. The claim flag is set and
    /// committed inside the loop, once per entry. A chest with BoxAnim above 0 sets the box type
    /// and animation, and when several do, the last one wins.
    /// </summary>
    private void GetitemReward(int index)
    {
        var rewardList = new List<RewardInfo>();
        var level = app.appData.userInfo.level;
        RewardData data = new RewardData();
        if (index == 0) //免费
        {
            var length = rewardData.config.LevelReward.Count;
            for (var i = 0; i < length; i++)
            {
                var itemReward = new RewardInfo();
                itemReward.Count = new BigInteger(rewardData.config.LevelRewardNums[i]);
                itemReward.ItemId = rewardData.config.LevelReward[i];
                app.appData.levelRewardData.list[rewardData.ID - 1].state = true;
                rewardData.commit();

                ItemConfig itemConfig = null;
                app.configData.itemConfig.TryGetValue(itemReward.ItemId, out itemConfig);

                if (itemConfig != null && itemConfig.Type == ItemType.Chest)
                {
                    if (itemConfig.BoxAnim > 0)
                    {
                        data.boxType = itemConfig.Res;
                        data.animType = itemConfig.BoxAnim;
                    }

                    getRewardInfo(rewardData.config.LevelRewardNums[i], itemReward.ItemId, rewardList);
                }
                else
                {
                    rewardList.Add(itemReward);
                }
            }

            // The player level is zero-padded to two digits: level 7 sends "7107" and level 12
            // sends "7112".
            var strlevel = level < 10 ? "0" + level : level.ToString();
            app.cpsSystem.EventRequest("71" + strlevel, "1");
        }
        else //视频
        {
            var length = rewardData.config.VedioRewards.Count;
            for (var i = 0; i < length; i++)
            {
                var itemReward = new RewardInfo();
                itemReward.Count = new BigInteger(rewardData.config.VedioRewardNums[i]);
                itemReward.ItemId = rewardData.config.VedioRewards[i];
                app.appData.levelRewardData.list[rewardData.ID - 1].state2 = true;
                rewardData.commit();

                ItemConfig itemConfig = null;
                app.configData.itemConfig.TryGetValue(itemReward.ItemId, out itemConfig);
                if (itemConfig != null && itemConfig.Type == ItemType.Chest)
                {
                    if (itemConfig.BoxAnim > 0)
                    {
                        data.boxType = itemConfig.Res;
                        data.animType = itemConfig.BoxAnim;
                    }
                    //获取宝箱内的道具
                    getRewardInfo(rewardData.config.VedioRewardNums[i], itemReward.ItemId, rewardList);
                }
                else
                {
                    rewardList.Add(itemReward);
                }
            }
            // Same padding as the free side, with prefix 72: level 7 sends "7207".
            var strlevel = level < 10 ? "0" + level : level.ToString();
            app.cpsSystem.EventRequest("72" + strlevel, "1");
        }

        // The list is attached and the reward screen opened only after the save resolves; data
        // already carries any chest animation set in the loop.
        new SaveLevelRewardCmd(app).Send().Then((v) =>
        {
            data.rewardList = rewardList;
            stage.AddSystem(new RewardSystem(data));
        });
    }
    
    /// <summary>
    /// Rolls the contents of count chests of itemId. For each chest and each box id in the chest's
    /// Param, it picks one weighted entry among boxes whose LevelRange is empty or contains the
    /// player level. Picks with ItemId 0 add nothing, so 2 chests with 3 box ids give at most 6
    /// rewards.
    /// </summary>
    private void getRewardInfo(int count, int itemId, List<RewardInfo> list)
    {
        ItemConfig itemConfig = app.configData.itemConfig[itemId];
        for (var i = 0; i < count; i++)
            
        {
            for (int j = 0; j < itemConfig.Param.Count; j++)
            {
                var rewardInfo = new RewardInfo();
                var boxConfig =
                    Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[itemConfig.Param[j]].FindAll(box =>
                    {
                        return box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0;
                    }));
                if (boxConfig.ItemId != 0)
                {
                    rewardInfo.ItemId = boxConfig.ItemId;
                    rewardInfo.Count = new BigInteger(boxConfig.ItemNum);
                    rewardInfo.Level = boxConfig.Level;
                    rewardInfo.Quality = boxConfig.Quality;
                    list.Add(rewardInfo);
                }
            }
        }
    }

    #region 一键领取

    /// <summary>
    /// After a completed rewarded ad, claims the free reward of every reached level that is still
    /// unclaimed. It walks the shared list in order and stops after the entry whose ID equals the
    /// player level. Video rewards are untouched, and chests are rolled as in getRewardInfo. The
    /// save and the reward screen follow only if at least one reward was collected.
    /// </summary>
    private void BtnAllAdReceive()
    {
        app.adSystem.PlayRewardedVideoAd(
            1, (isOver, adType) =>
            {
                if (isOver)
                {
                    app.cpsSystem.EventRequest("7004", "1");
                    getBtnNode.SetActive(false);
                    List<RewardInfo> rewardList = new List<RewardInfo>();
                    var length = app.appData.levelRewardData.list.Count;
                    var level = app.appData.userInfo.level;
                    // Never changes, so the one-key reward screen always uses animation type 0,
                    // chests or not.
                    var rewardType = 0;
                    for (var i = 0; i < length; i++)
                    {
                        LevelRewardInfo levelRewardInfo = app.appData.levelRewardData.list[i];
                        int count = levelRewardInfo.config.LevelReward.Count;
                        if (levelRewardInfo.ID <= level && !levelRewardInfo.state)
                        {
                            for (int j = 0; j < count; j++)
                            {
                                levelRewardInfo.state = true;
                                levelRewardInfo.commit();
                                ItemConfig itemConfig = null;
                                app.configData.itemConfig.TryGetValue(levelRewardInfo.config.LevelReward[j], out itemConfig);
                                if (itemConfig != null && itemConfig.Type == ItemType.Chest)
                                {
                                    for (var k = 0; k < levelRewardInfo.config.LevelRewardNums[j]; k++)
                                    {
                                        var chestConfig = app.configData.itemConfig[levelRewardInfo.config.LevelReward[j]];
                                        for (int l = 0; l < chestConfig.Param.Count; l++)
                                        {
                                            var boxConfig =
                                                Utils.GetItemByWeight(app.configData
                                                    .boxByBoxIdConfigs[chestConfig.Param[l]].FindAll(box =>
                                                    {
                                                        return box.LevelRange.Count == 0 ||
                                                               box.LevelRange.IndexOf(app.appData.userInfo.level) >=
                                                               0;
                                                    }));

                                            if (boxConfig.ItemId != 0)
                                            {
                                                var rewardInfo = new RewardInfo();
                                                rewardInfo.ItemId = boxConfig.ItemId;
                                                rewardInfo.Count = new BigInteger(boxConfig.ItemNum);
                                                rewardInfo.Level = boxConfig.Level;
                                                rewardInfo.Quality = boxConfig.Quality;
                                                rewardList.Add(rewardInfo);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    var itemReward = new RewardInfo();
                                    itemReward.ItemId = levelRewardInfo.config.LevelReward[j];
                                    itemReward.Count = new BigInteger(levelRewardInfo.config.LevelRewardNums[j]);
                                    rewardList.Add(itemReward);
                                }

                                // Sent once per reward entry, using the player's level rather than
                                // this entry's ID.
                                var strlevel = level < 10 ? "0" + level : level.ToString();
                                app.cpsSystem.EventRequest("71" + strlevel, "1");
                            }
                        }

                        // Entries after the player's level are never visited; with level 3, the
                        // loop ends after ID 3.
                        if (levelRewardInfo.ID == level)
                        {
                            break;
                        }
                    }
                    if (rewardList.Count > 0)
                    {
                        new SaveLevelRewardCmd(app).Send().Then((v) =>
                        {
                            RewardData data = new RewardData();
                            data.animType = rewardType;
                            data.rewardList = rewardList;
                            stage.AddSystem(new RewardSystem(data));
                        });
                    }
                }
            });
    }

    /// <summary>
    /// True when any level at or below the player level still has its free reward unclaimed; it
    /// ignores the video flags.
    /// </summary>
    private bool CheckReawardSate()
    {
        var length = app.appData.levelRewardData.list.Count;
        var level = app.appData.userInfo.level;
        for (var i = 0; i < length; i++)
        {
            var levelRewardInfo = app.appData.levelRewardData.list[i];
            if (levelRewardInfo.ID <= level && !levelRewardInfo.state)
            {
                return true;
            }
        }

        return false;
    }

    #endregion

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    void onCloseClick()
    {
        stage.RemoveBean(system);
    }
}
