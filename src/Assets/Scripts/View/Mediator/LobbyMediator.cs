/*
 * Drives the lobby screen UI. It binds buttons to handlers, most of which open another system on
 * the stage, and keeps labels, icons and red-dot hints in step with user, task, item, role, sign
 * and dial data. DoInit registers click and data listeners, shows or hides platform-dependent
 * buttons and starts remote icon and text loads. DoStart advances the guide index, runs every
 * refresh handler once with null so the screen starts current, then registers for updates; DoStop
 * cancels the delayed role image and unregisters. Several handlers re-register listeners on list
 * entries each time they run, and secondUpdate refreshes the rank reward countdown each second.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LobbyMediator : BaseMediator, IDragHandler, UpdateAble
{
    /// <summary>
    /// 适配器
    /// </summary>
    [SerializeField]
    private RectTransform adapter;

    /// <summary>
    /// 开始游戏
    /// </summary>
    [SerializeField]
    private Button startGame;

    /// <summary>
    /// 增加金币
    /// </summary>
    [SerializeField]
    private Button addCoin;

    /// <summary>
    /// 增加钻石
    /// </summary>
    [SerializeField]
    private Button addDiamond;

    /// <summary>
    /// 等级奖励
    /// </summary>
    [SerializeField]
    private Button levelReward;

    /// <summary>
    /// 商店
    /// </summary>
    [SerializeField]
    private Button shop;

    /// <summary>
    /// 英雄
    /// </summary>
    [SerializeField]
    private Button hero;

    /// <summary>
    /// 任务
    /// </summary>
    [SerializeField]
    private Button task;

    /// <summary>
    /// 签到
    /// </summary>
    [SerializeField]
    private Button sign;

    /// <summary>
    /// 签到2
    /// </summary>
    [SerializeField]
    private Button sign2;

    /// <summary>
    /// 签到2背景
    /// </summary>
    [SerializeField]
    private Image sing2Back;

    /// <summary>
    /// 签到2Icon
    /// </summary>
    [SerializeField]
    private Image sign2Image;

    /// <summary>
    /// 签到提示
    /// </summary>
    [SerializeField]
    private Image signTips;

    /// <summary>
    /// 签到提示文字
    /// </summary>
    [SerializeField]
    private Text signTipsTxt;

    /// <summary>
    /// 段位
    /// </summary>
    [SerializeField]
    private Button dan;

    /// <summary>
    /// 新手装备
    /// </summary>
    [SerializeField]
    private Button newbie;

    /// <summary>
    /// Icon and label that onNewbieEquipChange swaps between two sprite and text pairs.
    /// </summary>
    [SerializeField]
    private Image newbieIcon;

    [SerializeField]
    private Text newbieText;

    /// <summary>
    /// 仓库
    /// </summary>
    [SerializeField]
    private Button depot;

    /// <summary>
    /// Shows the current weapon's icon, set by onWeaponChange.
    /// </summary>
    [SerializeField]
    private Image depotIcon;

    /// <summary>
    /// 金币
    /// </summary>
    [SerializeField]
    private Text coinTxt;

    /// <summary>
    /// 钻石
    /// </summary>
    [SerializeField]
    private Text diamondTxt;

    /// <summary>
    /// 转盘
    /// </summary>
    [SerializeField]
    private Button dial;

    /// <summary>
    /// 排名
    /// </summary>
    [SerializeField]
    private Text rankTxt;

    /// <summary>
    /// Countdown to the rank reward time, rewritten every second by secondUpdate.
    /// </summary>
    [SerializeField]
    private Text rankTime;

    /// <summary>
    /// 排行榜
    /// </summary>
    [SerializeField]
    private Button rank;

    /// <summary>
    /// 等级
    /// </summary>
    [SerializeField]
    private Text lvTxt;

    /// <summary>
    /// 经验条
    /// </summary>
    [SerializeField]
    private Image expBar;

    /// <summary>
    /// 段位
    /// </summary>
    [SerializeField]
    private Text danTxt;

    /// <summary>
    /// 星星格子
    /// </summary>
    [SerializeField]
    private GameObject starGrid;

    /// <summary>
    /// 星星
    /// </summary>
    [SerializeField]
    private Image starImg;

    /// <summary>
    /// 英雄形象
    /// </summary>
    [SerializeField]
    private GameObject RoleImage;

    /// <summary>
    /// 等级领奖提示红点
    /// </summary>
    [SerializeField]
    private Image lv_red;

    /// <summary>
    /// 签到提示红点
    /// </summary>
    [SerializeField]
    private Image sign_red;

    /// <summary>
    /// 转盘提示红点
    /// </summary>
    [SerializeField]
    private Image dial_red;

    /// <summary>
    /// 商店提示红点
    /// </summary>
    [SerializeField]
    private Image shop_red;

    /// <summary>
    /// 任务提示红点
    /// </summary>
    [SerializeField]
    private Image task_red;

    /// <summary>
    /// 武器提示红点
    /// </summary>
    [SerializeField]
    private Image hero_red;

    /// <summary>
    /// 提示动画
    /// </summary>
    [SerializeField]
    private Animation level_reward_ani;

    /// <summary>
    /// 合并视口
    /// </summary>
    [SerializeField]
    public GameObject mergeView;

    /// <summary>
    /// 设置按钮
    /// </summary>
    [SerializeField]
    public Button setting;

    /// <summary>
    /// Shown only when platform info allows the more-games button.
    /// </summary>
    [SerializeField]
    private Button moreGame;
    public Button IAP;
    public Image IapIcon;
    public Button download;
    public Button extraGame;
    public Image extraIcon;


    /// <summary>
    /// Rank entry currently listened to for rank-change. It is kept so OnSelectRoleChange can
    /// unregister it before switching to another career's entry.
    /// </summary>
    private RankInfo currentRankInfo;

    /// <summary>
    /// Starts as "0", so downLoadClick takes the direct download path until the remote text loaded
    /// in DoInit replaces it. Any other text makes the button open the download game popup.
    /// </summary>
    private String downLoadLock = "0";
    /// <summary>
    /// Tick counts of the last accepted extra game and download clicks. Zero maps to year 1, so the
    /// first click always passes the 3-second guard.
    /// </summary>
    private long yiDaoClickTime;
    private long shouYouClickTime;


    /// <summary>
    /// 生命周期函数
    /// </summary>
    private void Awake()
    {
        // Offsets the adapter by the banner height at the bottom and by the notch height at the
        // top, both passed as negative values. This runs in Awake, before DoInit.
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
    }

    /// <summary>
    /// 初始化视图
    /// </summary>
    /// <returns>异步控制器</returns>
    public override RSG.IPromise DoInit()
    {
        // Platform info decides whether the download and extra game buttons appear; their click
        // handlers are registered either way.
        download.gameObject.SetActive(app.platformSystem.platformInfo.IsShowDownloadBtn);
        extraGame.gameObject.SetActive(app.platformSystem.platformInfo.IsShowExtraGameBtn);
        
        //注册按钮事件
        app.touchSystem.Regist(startGame, startGameClick);
        app.touchSystem.Regist(addCoin, addCoinClick);
        app.touchSystem.Regist(addDiamond, addDiamondClick);
        app.touchSystem.Regist(levelReward, levelRewardClick);
        app.touchSystem.Regist(shop, shopClick);
        app.touchSystem.Regist(hero, heroClick);
        app.touchSystem.Regist(task, taskClick);
        app.touchSystem.Regist(sign, signClick);
        // Both sign buttons open the same popup. OnSignRewardChange shows one or the other
        // depending on whether the day has icon art.
        app.touchSystem.Regist(sign2, signClick);
        app.touchSystem.Regist(dan, danClick);
        app.touchSystem.Regist(dial, onDialBtnClick);
        app.touchSystem.Regist(rank, rankClick);
        app.touchSystem.Regist(newbie, OnNewbieClick);
        app.touchSystem.Regist(depot, OnDepotClick);
        app.touchSystem.Regist(IAP, IapClick);
        app.touchSystem.Regist(extraGame, extraGameClick);
        app.touchSystem.Regist(download, downLoadClick);
        app.touchSystem.Regist(setting, settingClick);
        app.touchSystem.Regist(moreGame, moreGameClick);
        //监听数据
        regist(app.appData.userInfo, UserInfo.COIND_CHANGE, OnCoinChange);
        regist(app.appData.userInfo, "diamond-change", OnDiamondChange);
        regist(app.appData.userInfo, UserInfo.LEVEL_CHANGE, OnExpChange);
        regist(app.appData.userInfo, UserInfo.EXP_CHANGE, OnExpChange);
        regist(app.appData.userInfo, UserInfo.RANK_CHANGE, OnDanChange);
        regist(app.appData.userInfo, UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
        regist(app.appData.taskData, TaskData.TASK_LIST_CHANGE, OnTaskChange);
        regist(app.appData.itemData, "item-change", OnItemChange);
        regist(app.appData.roleData, RoleData.ROLE_CHANGE, OnItemChange);
        regist(app.appData.signInfo, SignInfo.DAY_CHANGE, OnSignRewardChange);
        regist(app.appData.userInfo, UserInfo.DIAL_FREE_COUNT, OnDialRewardChange);
        regist(app.appData.userInfo, UserInfo.NEWBIT_EQUIP_TIME, onNewbieEquipChange);

        moreGame.gameObject.SetActive(app.platformSystem.platformInfo.IsShowMoreGameBtn);

        // Shows the role image after 0.1 s; the CancelInvoke in DoStop stops it if the view closes
        // first.
        Invoke("showRoleImage", 0.1f);

        // IAP visibility follows platform info. The icons below are fetched remotely and swapped
        // in only when each load succeeds, each with its own event report.
        IAP.gameObject.SetActive(app.platformSystem.platformInfo.isIAP);
        //IAP动态加载
        new ImageMsgCmd(app).Send("https://cdn.example/jwlcj/iap_icon.png").Then((texture) =>
        {
            app.cpsSystem.EventRequest("910000", "1");
            IapIcon.GetComponent<Image>().overrideSprite = texture;
        });
        //EXTRA动态加载
        new ImageMsgCmd(app).Send("https://cdn.example/jwlcj/extra_icon_ldwz.png").Then((texture) =>
        {
            app.cpsSystem.EventRequest("910024", "1");
            extraIcon.GetComponent<Image>().overrideSprite = texture;
        });


        //新版拉新
        new TextMsgCmd(app).Send("https://cdn.example/jwlcj/download_lock.txt").Then(t =>
        {
            // Replaces the default "0" once the remote text arrives; until then downLoadClick uses
            // direct download.
            downLoadLock = t;
        });


        return base.DoInit();
    }

    /// <summary>
    /// 启动视图
    /// </summary>
    /// <returns>异步控制器</returns>
    public override RSG.IPromise DoStart()
    {
        //刷新ui
        if (app.appData.guideData.guideIndex < 4)
        {
            // Each lobby entry moves the guide index to the next checkpoint (4, then 6, then 8),
            // one step per entry. For example, 5 becomes 6, and at 8 or above nothing changes. The
            // new value is saved and then committed to listeners.
            app.appData.guideData.guideIndex = 4;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }
        else if (app.appData.guideData.guideIndex < 6)
        {
            app.appData.guideData.guideIndex = 6;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }
        else if (app.appData.guideData.guideIndex < 8)
        {
            app.appData.guideData.guideIndex = 8;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }

        // Listeners fire only on later changes, so every refresh handler is called once here with
        // null to sync the screen. OnLvRewardChange and OnShopRewardChange also attach their
        // per-entry listeners on this first call.
        OnCoinChange(null);
        OnDiamondChange(null);
        OnExpChange(null);
        OnDanChange(null);
        OnLvRewardChange(null);
        OnSignRewardChange(null);
        OnDialRewardChange(null);
        OnShopRewardChange(null);
        OnTaskChange(null);
        OnItemChange(null);
        onNewbieEquipChange(null);
        OnSelectRoleChange(null);
        onWeaponChange(null);

        // Registered after the refreshes so secondUpdate only runs on a populated screen.
        app.updateSystem.regist(this);
        return base.DoStart();
    }

    /// <summary>
    /// 关闭视图
    /// </summary>
    /// <returns>异步控制器</returns>
    public override RSG.IPromise DoStop()
    {
        // Stops a pending showRoleImage invoke so it cannot fire after the view stops.
        CancelInvoke();
        app.updateSystem.unregist(this);
        var goldCount = app.appData.shopItemsData.shopItemDatas.Count;
        var lvRCount = app.appData.levelRewardData.list.Count;
        return base.DoStop();
    }

    /// <summary>
    /// 金币数改变时
    /// </summary>
    /// <param name="args">参数</param>
    private void OnCoinChange(object[] args)
    {
        // Skips the update once the text object is destroyed. Coin is a big-number string, which
        // BigNumUtils formats with 2 as its second argument.
        if (!coinTxt.IsDestroyed()) coinTxt.text = BigNumUtils.ToString(app.appData.userInfo.coin, 2);
    }

    /// <summary>
    /// 钻石数改变时
    /// </summary>
    /// <param name="args">参数</param>
    private void OnDiamondChange(object[] args)
    {
        diamondTxt.text = app.appData.userInfo.diamonds.ToString();
    }

    /// <summary>
    /// 经验改变时
    /// </summary>
    /// <param name="args">参数</param>
    private void OnExpChange(object[] args)
    {
        lvTxt.text = app.appData.userInfo.level.ToString();
        // The level reward list is indexed from 0 for level 1, so entry level - 1 holds this
        // level's exp cap. For example, level 3 with 150 of 300 exp fills half the bar. Level must
        // be at least 1 and within the list.
        int max = app.appData.levelRewardData.list[app.appData.userInfo.level - 1].config.Exp;
        expBar.fillAmount = ((float)app.appData.userInfo.exp) / ((float)max);
    }

    /// <summary>
    /// 段位改变时
    /// </summary>
    /// <param name="args">参数</param>
    private void OnDanChange(object[] args)
    {
        // Dan must match a config ID in the dan reward list, because the result is dereferenced
        // below.
        DanRewardInfo danReward = app.appData.danRewardData.list.Find((DanRewardInfo reward) =>
        {
            return reward.config.ID == app.appData.userInfo.Dan;
        });
        int spriteType = 1;
        // Removes the previous stars and keeps starImg as the clone template. Destroy takes effect
        // at the end of the frame, so childCount and the indices stay stable during the loop.
        for (int i = 0; i < starGrid.transform.childCount; i++)
        {
            if (starGrid.transform.GetChild(i) != starImg.transform)
            {
                Destroy(starGrid.transform.GetChild(i).gameObject);
            }
        }
        // Builds one star per star in this dan. The first DanStar stars use lobby_star1 and the
        // rest lobby_star2; for example, Star 5 with DanStar 3 gives three of sprite 1, then two
        // of sprite 2.
        for (int i = 1; i <= danReward.config.Star; i++)
        {
            Image star = Instantiate(starImg, starGrid.transform);
            spriteType = app.appData.userInfo.DanStar >= i ? 1 : 2;
            star.sprite = app.assetSystem.LoadLobbySpriteAsset("lobby_star" + spriteType);
            star.gameObject.SetActive(true);
        }
        //加载图片
        dan.transform.GetComponent<Image>().sprite = app.assetSystem.LoadDanIconAsset(danReward.config.Icon, false);
        danTxt.text = danReward.config.Name;
        dan.gameObject.SetActive(true);
    }

    /// <summary>
    /// 选中角色改变时
    /// </summary>
    /// <param name="args">参数</param>
    private void OnSelectRoleChange(object[] args)
    {
        RoleInfo roleInfo = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.roldId);
        // Drops the listener on the previous entry so that only one rank entry drives rankTxt.
        if (currentRankInfo != null)
        {
            unregist(currentRankInfo, "rank-change", OnRankChange);
        }
        // Picks the list for the current rank type and the role's career, then takes the first
        // entry whose config is null. OnRankChange reads its Rank, so a match must exist.
        currentRankInfo = app.appData.rankData.rankByType[app.appData.rankData.RankType][roleInfo.config.Career].Find((info) =>
        {
            return info.config ==null;
        });
        regist(currentRankInfo, "rank-change", OnRankChange);
        OnRankChange(null);
    }

    private void OnRankChange(object[] args)
    {
        rankTxt.text = currentRankInfo.Rank.ToString();
    }

    /// <summary>
    /// 等级奖励改变
    /// </summary>
    /// <param name="args">参数</param>
    private void OnLvRewardChange(object[] args)
    {
        // The red dot and the attention animation share one flag; Play is called even when the
        // animation object is hidden.
        bool show = checkLvRedPoint();
        lv_red.gameObject.SetActive(show);
        level_reward_ani.gameObject.SetActive(show);
        level_reward_ani.Play();
    }

    /// <summary>
    /// 签到奖励改变
    /// </summary>
    /// <param name="args">参数</param>
    private void OnSignRewardChange(object[] args)
    {
        // lastSignTime is stored as ticks, and hasSign means the player already signed today. The
        // shown day is the signed day, or the next one when unsigned. For example, day 3 unsigned
        // shows day 4's config, and day 7 unsigned gives 8, which hides all sign UI.
        bool hasSign = Utils.SameDay(DateTime.Now, new DateTime(app.appData.signInfo.lastSignTime));
        // The red dot appears only while fewer than 7 days are signed and today is still unsigned.
        sign_red.gameObject.SetActive(app.appData.signInfo.day < 7 && !hasSign);
        int day = hasSign ? app.appData.signInfo.day : app.appData.signInfo.day + 1;
        if (day > 7)
        {
            //用户完成了7日签到
            sign.gameObject.SetActive(false);
            sign2.gameObject.SetActive(false);
            signTips.gameObject.SetActive(false);
            return;
        }
        // Looked up by day number, which is 1 to 7 once the check above has passed.
        SignConfig todayCfg = app.configData.signConfig[day];
        if (hasSign)
        {
            // The literal string "null" in config means no art. In that case the plain sign button
            // shows; otherwise sign2 shows with an effect background and icon. The signed state
            // reads the Signed columns.
            sign.gameObject.SetActive(todayCfg.SignedIcon == "null");
            sign2.gameObject.SetActive(todayCfg.SignedIcon != "null");
            signTips.gameObject.SetActive(todayCfg.SignedTips != "null");
            // activeSelf reflects the SetActive just above, so tip text and background load only
            // when the day has tips.
            if (signTips.gameObject.activeSelf)
            {
                signTipsTxt.text = todayCfg.SignedTips;
                signTips.sprite = app.assetSystem.LoadLobbySpriteAsset(todayCfg.SignedTipsBack);
            }
            //特效展示2张特效
            if (sign2.gameObject.activeSelf)
            {
                sing2Back.sprite = app.assetSystem.LoadLobbySpriteAsset(todayCfg.SignedEffect);
                sign2Image.sprite = app.assetSystem.LoadLobbySpriteAsset(todayCfg.SignedIcon);
                // Resizes the icon to its sprite's pixel size, since icons can differ per day.
                sign2Image.SetNativeSize();
            }
        }
        else
        {
            // Same selection as the signed branch, using the unsigned-state columns.
            sign.gameObject.SetActive(todayCfg.Icon == "null");
            sign2.gameObject.SetActive(todayCfg.Icon != "null");
            signTips.gameObject.SetActive(todayCfg.Tips != "null");
            if (signTips.gameObject.activeSelf)
            {
                signTipsTxt.text = todayCfg.Tips;
                signTips.sprite = app.assetSystem.LoadLobbySpriteAsset(todayCfg.TipsBack);
            }
            //特效展示2张特效
            if (sign2.gameObject.activeSelf)
            {
                sing2Back.sprite = app.assetSystem.LoadLobbySpriteAsset(todayCfg.Effect);
                sign2Image.sprite = app.assetSystem.LoadLobbySpriteAsset(todayCfg.Icon);
                sign2Image.SetNativeSize();
            }
        }
    }

    /// <summary>
    /// 转盘奖励改变
    /// </summary>
    /// <param name="args">参数</param>
    private void OnDialRewardChange(object[] args)
    {
        var ticket = app.appData.itemData.items.Find((item) =>
        {
            return item.config.ID == 20001;//20001是转盘卷的ID
        });
        // && binds tighter than ||, so this reads as free spins remaining, or a ticket item 20001
        // that exists with a positive count.
        dial_red.gameObject.SetActive(app.appData.userInfo.dialFree > 0 || ticket != null && ticket.count > 0);
    }

    /// <summary>
    /// 商店奖励改变
    /// </summary>
    /// <param name="args">参数</param>
    private void OnShopRewardChange(object[] args)
    {
        // Also re-registers OnShopRewardChange on every shop item, so item changes call back here.
        var isChanged = checkedShopFree();
        shop_red.gameObject.SetActive(isChanged);
    }
    
    /// <summary>
    /// 任务改变
    /// </summary>
    /// <param name="args">参数</param>
    private void OnTaskChange(object[] args)
    {
        // The task red dot shows whenever any task is completed.
        task_red.gameObject.SetActive(app.appData.taskData.HasCompletedTask());
    }

    private void onNewbieEquipChange(object[] args)
    {
        // Visibility follows IsShowNewbieEquip. A newbieEquipTime of 0 or an even value shows the
        // xinshoutaozhuang sprite and its label, and an odd value shows the shipintao pair; for
        // example, 3 gives shipintao.
        newbie.gameObject.SetActive(app.appData.userInfo.IsShowNewbieEquip());
        if (app.appData.userInfo.newbieEquipTime == 0)
        {
            newbieIcon.GetComponent<Image>().sprite = app.assetSystem.LoadLobbySpriteAsset("xinshoutaozhuang");
            newbieText.text = "新手套装";
        }
        else
        {
            newbieIcon.GetComponent<Image>().sprite = app.assetSystem.LoadLobbySpriteAsset((app.appData.userInfo.newbieEquipTime % 2 == 0) ? "xinshoutaozhuang" : "shipintao");
            newbieText.text = (app.appData.userInfo.newbieEquipTime % 2 == 0) ? "新手套装" : "极品首饰";
        }
    }

    /// <summary>
    /// 物品改变
    /// </summary>
    /// <param name="args">参数</param>
    private void OnItemChange(object[] args)
    {
        // The hero red dot shows when some equip slot of the selected role has an owned item of
        // its type and either the slot is empty or the equipped item's fight is below the best
        // owned one. The slot index maps to the equip type through GetTypeByPos.
        var roleInfo = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.roldId);
        var isChanged = false;
        for (int i = 0; i < roleInfo.equipInfos.Count; i++)
        {
            var type = EquipInfo.GetTypeByPos(i);
            var items = app.appData.itemData.GetEquipsByType(type);
            if (items.Count > 0)
            {
                if (roleInfo.equipInfos[i].itemInfo == null)
                {
                    isChanged = true;
                    break;
                }
                else
                {
                    // Sorts descending by fight so that items[0] is the strongest. For example,
                    // owned fights 80 and 120 with 100 equipped put 120 first, which sets the dot.
                    items.Sort((a, b) => { return b.fight - a.fight; });
                    if (roleInfo.equipInfos[i].itemInfo.fight < items[0].fight)
                    {
                        isChanged = true;
                        break;
                    }
                }
            }
        }
        hero_red.gameObject.SetActive(isChanged);
        // Items changed, so the dial dot is recomputed with the same rule as OnDialRewardChange.
        var ticket = app.appData.itemData.items.Find((item) =>
        {
            return item.config.ID == 20001;//20001是转盘卷的ID
        });
        //刷新转盘券
        dial_red.gameObject.SetActive(app.appData.userInfo.dialFree > 0 || ticket != null && ticket.count > 0);
    }

    private void onWeaponChange(object[] obj)
    {
        // TrueWeaponID keys the item config. Setting overrideSprite leaves the image's base sprite
        // untouched.
        var itemConfig = app.configData.itemConfig[app.appData.userInfo.TrueWeaponID];
        depotIcon.overrideSprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
    }

    /// <summary>
    /// 显示角色立绘Image
    /// </summary>
    private void showRoleImage()
    {
        RoleImage.SetActive(true);
    }

    /// <summary>
    /// 开始游戏时点击
    /// </summary>
    public void startGameClick()
    {
        // Set on every start click, whether or not the guide is active.
        app.appData.mergeData.isInBattleSence = true;
        //第8步
        if (app.appData.guideData.isInStep(8))
        {
            // At guide step 8 the step is closed, saved and committed, and an event is reported
            // before the same PvP flow runs.
            app.appData.guideData.closeIndex = 8;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
            //第一次进入战斗 上报系统
            app.cpsSystem.EventRequest("23", "1");
            TrialAndBattle(BattleType.PvP);
        }
        else
        {
            TrialAndBattle(BattleType.PvP);
        }
    }

    private void TrialAndBattle(BattleType battleType)
    {
        // Reports an event code made of "90" followed by the role ID; for example, role 3 gives
        // "903".
        app.cpsSystem.EventRequest("90"+app.appData.userInfo.roldId, "1");
        // During the guide the weapon trial always opens. Otherwise a roll from 1 to 100 below the
        // configured value tries a role trial, falling back to the weapon trial when
        // getTrialConfig returns null. For example, with a value of 20, rolls 1 to 19 try a role
        // trial.
        if (app.appData.guideData.isGuide)
        {
            stage.AddSystem(new WeaponTrialSystem(),new WeaponTrialData(battleType));
            return;
        }
        if (UnityEngine.Random.Range(1, 101) < app.configData.gameConfig[65].Value)
        {
            var trialConfig = Utils.getTrialConfig(app);
            if (trialConfig == null)
            {
                stage.AddSystem(new WeaponTrialSystem(),new WeaponTrialData(battleType));
                return;
            }
            stage.AddSystem(new RoleTrialSystem(), new RoleTrialData(trialConfig, battleType));
        }
        else
        {
            stage.AddSystem(new WeaponTrialSystem(),new WeaponTrialData(battleType));
        }
    }

    /// <summary>
    /// 增加金币时点击
    /// </summary>
    public void addCoinClick()
    {
        stage.AddSystem(new BuyCoinSystem());
    }

    /// <summary>
    /// 增加钻石时点击
    /// </summary>
    public void addDiamondClick()
    {
        stage.AddSystem(new BuyDiamondSystem());
    }

    /// <summary>
    /// 等级奖励时点击
    /// </summary>
    public void levelRewardClick()
    {
        stage.AddSystem(new LevelRewardSystem());
    }

    /// <summary>
    /// 商店时点击
    /// </summary>
    public void shopClick()
    {
        stage.AddSystem(new ShopSystem());
    }

    /// <summary>
    /// 英雄时点击
    /// </summary>
    public void heroClick()
    {
        // At guide step 6 the step is closed and committed, and RoleAndEquipData gets 1; otherwise
        // it gets 0.
        if (app.appData.guideData.isInStep(6))
        {
            app.appData.guideData.closeIndex = 6;
            app.appData.guideData.commit();
            //第一次点击角色 上报系统
            app.cpsSystem.EventRequest("20", "1");

            stage.AddSystem(new RoleAndEquipSystem(), new RoleAndEquipData(1));
        }
        else
        {
            stage.AddSystem(new RoleAndEquipSystem(), new RoleAndEquipData(0));
        }
    }

    /// <summary>
    /// 任务时点击
    /// </summary>
    private void taskClick()
    {
        app.cpsSystem.EventRequest("16001", "1");
        stage.AddSystem(new TaskSystem());
    }

    /// <summary>
    /// 签到时点击
    /// </summary>
    public void signClick()
    {
        stage.AddSystem(new SignSystem());
    }

    /// <summary>
    /// 段位时点击
    /// </summary>
    public void danClick()
    {
        stage.AddSystem(new DanRewardSystem());
    }

    /// <summary>
    /// 转盘时候点击
    /// </summary>
    public void onDialBtnClick()
    {
        app.cpsSystem.EventRequest("100006", "1");
        stage.AddSystem(new DialSystem());
    }

    /// <summary>
    /// 新手装备点击
    /// </summary>
    private void OnNewbieClick()
    {
        stage.AddSystem(new NewbieEquipSystem());
    }

    private void OnDepotClick()
    {
        // UIRoleSystem must be on the stage, because its data is used directly. Unregistering
        // before registering keeps a single onWeaponChange listener however often the depot opens,
        // so weapon skin changes made in the depot update depotIcon.
        var roleSystem = stage.GetBean<UIRoleSystem>();
        var uiRoleData = roleSystem.systemData as UIRoleData;
        unregist(uiRoleData, UIRoleData.WEAPON_SKIN_CHANGE, onWeaponChange);
        regist(uiRoleData, UIRoleData.WEAPON_SKIN_CHANGE, onWeaponChange);
        stage.AddSystem(new DepotSystem(), new DepotData());
    }
    
    private void IapClick()
    {
        app.cpsSystem.EventRequest("910019", "1");
        stage.AddSystem(new IAPSystem());
    }

    /// <summary>
    /// 额外游戏点击
    /// </summary>
    private void extraGameClick()
    {
        // Ignores clicks within 3 seconds of the last accepted one. For example, with clicks at 0
        // s and 2 s, only the first proceeds.
        if ((DateTime.Now - new DateTime(yiDaoClickTime)).TotalSeconds < 3)
        {
            return;
        }

        yiDaoClickTime = DateTime.Now.Ticks;

        const int appId = 1;
        // Download state 1 counts and reports the click and starts the download, state 2 shows an
        // in-progress tip, and any other state does nothing.
        switch (app.platformSystem.getDownloadState(appId))
        {
            default:
                break;
            case 1:
                app.appData.userInfo.downloadYiDaoCount += 1;
                app.cpsSystem.EventRequest("910022", "1");
                app.platformSystem.reportEvent("skip_press");
                app.platformSystem.downloadApk(appId);
                break;
            case 2:
                app.tipsSystem.Show("正在下载中...");
                break;
        }
    }

    /// <summary>
    /// 下载游戏按钮点击
    /// </summary>
    public void downLoadClick()
    {
        // With downLoadLock at "0" the button downloads directly, with the same 3-second guard and
        // state handling as extraGameClick but its own counter and event codes. Any other remote
        // value opens the download game popup instead.
        if (downLoadLock.Equals("0"))
        {
            if ((DateTime.Now - new DateTime(shouYouClickTime)).TotalSeconds < 3)
            {
                return;
            }

            shouYouClickTime = DateTime.Now.Ticks;

            const int appId = 3;
            switch (app.platformSystem.getDownloadState(appId))
            {
                default:
                    break;
                case 1:
                    app.appData.userInfo.downloadShouYouCount += 1;
                    app.cpsSystem.EventRequest("910018", "1");
                    app.platformSystem.reportEvent("skip_press2");
                    app.platformSystem.downloadApk(appId);
                    break;
                case 2:
                    app.tipsSystem.Show("正在下载中...");
                    break;
            }
        }
        else
        {
            //显示下载游戏
            stage.AddSystem(new DownloadGameSystem());
        }


    }

    /// <summary>
    /// 设置点击
    /// </summary>
    private void settingClick()
    {
        stage.AddSystem(new SettingSystem());
    }

    /// <summary>
    /// 更多游戏点击
    /// </summary>
    private void moreGameClick()
    {
        app.platformSystem.OpenLeisureArea();
    }

    private void rankClick()
    {
        app.cpsSystem.EventRequest("80001","1");
        stage.AddSystem(new RankSystem());
    }

    /// <summary>
    /// 拖拽
    /// </summary>
    /// <param name="eventData">参数</param>
    public void OnDrag(PointerEventData eventData)
    {
        // Ignores drags before the mediator has a system. Otherwise it turns the role model's Y
        // angle by the negated horizontal drag, so dragging 10 px right subtracts 10 degrees, then
        // commits so listeners apply it.
        if (system == null)
        {
            return;
        }
        var roleSystem = stage.GetBean<UIRoleSystem>();
        if (roleSystem != null)
        {
            var uiRoleData = roleSystem.systemData as UIRoleData;
            uiRoleData.localEulerAngles += new Vector3(0, -eventData.delta.x, 0);
            uiRoleData.commit();
        }
    }

    /// <summary>
    /// 检查等级红点
    /// </summary>
    /// <returns>状态</returns>
    private bool checkLvRedPoint()
    {
        // Walks every level reward and re-registers OnLvRewardChange on each one so repeated calls
        // don't stack listeners. It flags the dot when any reward at or below the player's level
        // has state or state2 false. The loop keeps going after a hit so that every entry still
        // gets its listener.
        bool showRedPoint = false;
        var levelRL = app.appData.levelRewardData.list;
        var lvlCount = levelRL.Count;
        for (int i = 0; i < lvlCount; i++)
        {
            LevelRewardInfo temp = levelRL[i];
            if (temp != null)
            {
                unregist(temp, "state-change", OnLvRewardChange);
            }
            regist(temp, "state-change", OnLvRewardChange);
            if (temp.ID <= app.appData.userInfo.level)
            {
                if (!showRedPoint)
                {
                    showRedPoint = !temp.state || !temp.state2;
                }
            }
        }
        return showRedPoint;
    }  
 
    /// <summary>
    /// 检查商店免费
    /// </summary>
    /// <returns>状态</returns>
    private bool checkedShopFree()
    {
        // Re-registers OnShopRewardChange on every shop item in the same way. It flags the dot
        // when any item with Free or Vedio currency has receiveStatus 0, and continues past a hit
        // to finish registering.
        var shopItems = app.appData.shopItemsData.shopItemDatas;
        var shopItemCount = shopItems.Count;
        var showRedPoint = false;
        ShopItemInfo temp;
        for (int i = 0; i < shopItemCount; i++)
        {
            temp = shopItems[i];
            if (temp != null)
            {
                unregist(temp, ShopItemInfo.ITEM_CHANGE, OnShopRewardChange);
            }
            regist(temp, ShopItemInfo.ITEM_CHANGE, OnShopRewardChange);
            if (temp.config.Currency == CurrencyType.Free || temp.config.Currency == CurrencyType.Vedio)
            {
                if (!showRedPoint)
                {
                    showRedPoint = (temp.receiveStatus == 0);
                }
            }
        }
        return showRedPoint;
    }

    /// 帧更新
    public void frameUpdate(float delta)
    {

    }

    /// 秒更新
	public void secondUpdate()
	{
        // Seconds left until the rank reward time, formatted as a clock. Convert.ToInt32 rounds
        // the fractional seconds rather than truncating, and a reward time already passed gives a
        // negative count.
        TimeSpan ts = app.appData.rankData.RewardTime - DateTime.Now;
        rankTime.text = Utils.clockFormat(Convert.ToInt32(ts.TotalSeconds),true);
	}
}
