/*
 * Sets up the lobby. DoInit loads the Lobby scene in a coroutine and, once it has loaded, attaches
 * the lobby systems. It picks optional ones from guide state, offline coin, a random roll and
 * whether the stage was entered after a failed battle, then resolves its promise. DoStart hides
 * the transition, starts music and registers for frame updates, which DoStop removes. While
 * registered, frameUpdate shows an interstitial ad once the screen has gone untouched longer than
 * the ad interval after a touch. LobbyStageData carries the failed-battle flag, and LobbySystem
 * binds the Canvas's LobbyMediator and shows the banner.
 */
using RSG;
using UnityEngine;

public class LobbyStage : BaseStage,UpdateAble
{

    private LobbyStageData lobbyStageData;
    private float lastTime = 0;
    private bool adCheck = false;
    /// <summary>
    /// 初始化业务
    /// </summary>
    /// <returns>异步控制器</returns>
    public override IPromise DoInit()
    {
        lobbyStageData = stageData as LobbyStageData;
        Promise p = new Promise();
        // The promise resolves only inside the load-complete callback, so anything chained on
        // DoInit sees the systems already added. Load progress is ignored.
        app.StartCoroutine(LoadScene("Lobby", (float v) =>
        {
        }, () =>
        {
            if (app.appData.guideData.haveGuide()) //有新手引导
            {
                AddSystem(new GuideSystem());
            }
            AddSystem(new LobbySystem());
            AddSystem(new MergeSystem());
            AddSystem(new UIRoleSystem());
            AddSystem(new UIWeaponSystem());
            AddSystem(new FlightBoxSystem());
            // None of these popups are added during the guide. When offline coin exists, the
            // offline popup takes precedence and the newbie equipment and support box popups are
            // skipped this time.
            if (!app.appData.guideData.isGuide)
            {
                if (app.appData.userInfo.offLineCoin > 0)
                {
                    //有离线金币
                    AddSystem(new OfflineSystem());
                }
                else
                {
                    if (app.appData.userInfo.IsShowNewbieEquip())
                    {
                        int probability = app.configData.gameConfig[53].Value;
                        int random = Utils.CountRoundRandom(0, 100);
                        // The popup is added when the roll is at or below the configured
                        // probability. For example, with a value of 30, a roll of 30 or less adds
                        // it.
                        if (random <= probability)
                        {
                            AddSystem(new NewbieEquipSystem());
                        }
                    }
                    if (lobbyStageData.isBattleFailed)
                    {
                        AddSystem(new SupportBoxSystem());
                    }
                }
            }

            if (Config.openGm) //打开GM系统
            {
                AddSystem(new GMSystem());
            }
            base.DoInit();
            p.Resolve();
        }));
        return p;
    }

    /// <summary>
    /// 开始业务
    /// </summary>
    /// <returns>异步控制器</returns>
    public override IPromise DoStart()
    {
        app.transitionSystem.Hide();
        app.audioSystem.PlayMusic("BGM", true);
        app.updateSystem.regist(this);
        app.cpsSystem.EventRequest("1009", "1");
        return base.DoStart();
    }

    /// <summary>
    /// 关闭业务
    /// </summary>
    /// <returns>异步控制器</returns>
    public override IPromise DoStop()
    {
        app.updateSystem.unregist(this);
        return base.DoStop();
    }

    ///帧更新
    public void frameUpdate(float delta)
    {
        var currentTime = Time.time;
        // Only a touch on a mobile platform restarts the idle timer and arms the check. Because
        // adCheck is cleared when the ad shows and set again only by a new touch, the ad fires at
        // most once per idle period.
        if (Application.isMobilePlatform && Input.touchCount > 0)
        {
            lastTime = currentTime;
            adCheck = true;
        }
        // Example: last touch at 10.0 s and an interval of 30. At Time.time 40.5, closeTime is
        // 30.5, so the ad shows and adCheck is cleared.
        var closeTime = currentTime - lastTime;
        if (adCheck && closeTime > app.adSystem.show_ad_interval)
        {
            adCheck = false;
            app.adSystem.ShowScreenInsertion(false);
        }
    }
    ///秒更新
	public void secondUpdate()
	{
        
	}
}

public class LobbyStageData : IData
{

    /// <summary>
    /// Set by whoever enters the lobby; DoInit uses it to add the support box popup.
    /// </summary>
    public bool isBattleFailed = false;//是否是挑战失败进来
}

public class LobbySystem : BaseSystem
{
    /// <summary>
    /// 业务初始化
    /// </summary>
    /// <returns>Promise异步回调</returns>
    public override RSG.IPromise DoInit()
    {
        // Expects a Canvas object carrying a LobbyMediator in the loaded Lobby scene, since the
        // component is added without a check.
        LobbyMediator lobbyMediator = GameObject.Find("Canvas").GetComponent<LobbyMediator>();
        AddMediator(lobbyMediator);
        app.adSystem.ShowBanner();
        return base.DoInit();
    }

    /// <summary>
    /// 业务开始
    /// </summary>
    /// <returns>Promise异步回调</returns>
    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    /// <summary> 
    /// 业务停止
    /// </summary>
    /// <returns>Promise异步回调</returns>
    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }
}
