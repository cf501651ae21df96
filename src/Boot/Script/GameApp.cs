/*
 * Startup entry: it forces play through the Startup scene, sets up BuglyAgent on real devices,
 * resolves a device id, logs in with ThirdLoginCmd and then loads config and player data before
 * opening the guide battle or the lobby. LoadData reads config first, runs sixteen data commands
 * together, and only after all succeed applies offline rewards, daily resets and recurring refresh
 * commands. Each failure branch logs the error and sends the same two cps events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using System.Numerics;
using UnityEngine.UI;

/// <summary>
/// 游戏应用入口。
/// </summary>
public class GameApp : BaseApp
{
    /// <summary>
    /// Runs once when play starts, after the first scene loads; any scene other than Startup is
    /// replaced by it, so every launch goes through the startup flow.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void Initialize()
    {
        var START_SCENE = "Startup";
        if(SceneManager.GetActiveScene().name.Equals(START_SCENE)){
            return;
        }
        SceneManager.LoadScene(START_SCENE);
    }

    protected override void Awake()
    {
        base.Awake();
        transitionSystem.Show(3, null);
        if (platformSystem.realDevice)
        {
            BuglyAgent.ConfigDebugMode(false);
            BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        }

        // On iOS GetDevice returns deviceSystem.deviceInfo.device itself, so this keeps the stored
        // value there; Start assigns it again once the platform has reported the device.
        deviceSystem.deviceInfo.device = GetDevice();
    }

    protected override void Start()
    {
        base.Start();

        // On iOS login waits for platformSystem.GetDevice and re-reads the id first; if that
        // promise rejects, login is never started. Other platforms log in at once.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platformSystem.GetDevice().Then(r =>
            {
                deviceSystem.deviceInfo.device = GetDevice();
                ThirdLogin();
            });
        }
        else
        {
            ThirdLogin();
        }

      

    }

    private void ThirdLogin(){
         // Data loading starts only after login succeeds; a failed login loads nothing.
         new ThirdLoginCmd(this).Send().Then(a =>
        {
             LoadData();

        }).Catch(e =>
        {
            AppLog.Log(e);
          
            cpsSystem.EventRequest("1007", "1");
            cpsSystem.EventRequest("1008", "1");

          
        });
    }

    private void LoadData()
    {


        cpsSystem.EventRequest("1006", "1");

        AttributeComponentPool.Init(100);
        ItemPool.Init(100);
        List<RSG.IPromise<System.Object>> promises = new List<RSG.IPromise<System.Object>>();
        // Config must load first because appData.InitData consumes configData before any
        // player-data command is sent.
        new GetConfigCmd(this).Send().Then(a =>
        {
            AppLog.Log("config load complete");
            appData.InitData(configData);

            if(Application.platform == RuntimePlatform.Android && platformSystem.realDevice){
                AppLog.Log("预加载 preloadAd 4");
                platformSystem.NativeCall("preloadAd",4);
            }
            
             // These sixteen commands run concurrently; Promise.All resolves only when every one
             // succeeds, and the first rejection goes to the inner Catch instead.
             promises.Add(new GetUserInfoCmd(this).Send());
            promises.Add(new GetItemInfoCmd(this).Send());
            promises.Add(new GetRoleInfoCmd(this).Send());
            promises.Add(new GetMergeCmd(this).Send());
            promises.Add(new GetSignCmd(this).Send());
            promises.Add(new GetLevelRewardCmd(this).Send());
            promises.Add(new GetDanRewardDataCmd(this).Send());
            promises.Add(new GetShopItemsCmd(this).Send());
            promises.Add(new GetShopBoxesCmd(this).Send());
            promises.Add(new GetFreeItemsCmd(this).Send());
            promises.Add(new GetGuideDataCmd(this).Send());
            promises.Add(new GetTaskDataCmd(this).Send());
            promises.Add(new GetRankDataCmd(this).Send());
            promises.Add(new GetBattleResultBoxDataCmd(this).Send());
            promises.Add(new GetAdCountInfoCmd(this).Send());
            promises.Add(new GetDepotDataCmd(this).Send());
        

            RSG.Promise<System.Object>.All(promises).Then(e =>
            {
                adSystem.preLoadAd(2);
                adSystem.preLoadAd(4);

                
                // IsLogoned is set and saved right away, so the logon report and the delayed
                // online report happen only while it is still false.
                if(!appData.userInfo.IsLogoned){
                    platformSystem.reportEvent("logon");
                    //10分钟在线
                    DelayAction action = new DelayAction(10*60,()=>{
                        platformSystem.reportEvent("online_10min");
                    });
                    updateSystem.regist(action);
                    appData.userInfo.IsLogoned = true;
                    new SaveUserInfoCmd(this).Send();
                }
                localStorageSystem.SetString("last_login_time",Utils.GetTimeStamp().ToString());


                AppLog.Log("玩家数据加载完成");
                // Refresh commands are registered only here, so they begin ticking after all
                // player data has loaded.
                updateSystem.regist(new RefreshShopItemsCmd(this));
                updateSystem.regist(new RefreshShopBoxesCmd(this));
                updateSystem.regist(new RefreshIncomeCmd(this));
                updateSystem.regist(new RefreshRankCmd(this));

                DateTime lastOfflineTime = new DateTime(appData.userInfo.lastOfflineTime);
                // Elapsed time runs from the stored offline tick count to local now; a stored time
                // in the future gives a negative span and no reward.
                TimeSpan timeSpan = DateTime.Now - new DateTime(appData.userInfo.lastOfflineTime);
                int minCount;

                // At five minutes or less neither offline value is assigned, so both keep what was
                // loaded.
                if(timeSpan.TotalMinutes>5){
                    // Five-minute blocks rounded to nearest by Convert.ToInt32, capped at 288 once
                    // more than 1440 minutes have passed.
                    minCount = Convert.ToInt32(timeSpan.TotalMinutes / 5);

                    if(timeSpan.TotalMinutes>1440){
                        minCount = 288;
                    }

                    // Evaluated as ((blocks × total income) / 7) × 60 with integer division.
                    // Example: 100 minutes gives 20 blocks; with income 70 that is 1400 / 7 = 200,
                    // then 12000 coins.
                    appData.userInfo.offLineCoin =  (BigInteger)minCount * appData.mergeData.GetTotalIncome() / (BigInteger)7*(BigInteger)60;

                    // Always true inside the five-minute branch. Hours round to nearest, cap at 24
                    // and pay three diamonds each: 100 minutes is 1.67 hours, rounding to 2 for 6
                    // diamonds, while 6 minutes rounds to 0.
                    if(timeSpan.TotalHours>0){
                        minCount = Convert.ToInt32(timeSpan.TotalHours);
                        if(timeSpan.TotalHours>24){
                            minCount = 24;
                        }
                        appData.userInfo.offLineDiamond = minCount * 3;
                    }
                }

                // On a new calendar day the free counts reload from gameConfig, video counters and
                // today's ad count return to zero, tasks and result boxes reset, and each changed
                // block is saved.
                if (!Utils.SameDay(new DateTime(appData.userInfo.lastLoginTime), DateTime.Now))
                {
                    appData.userInfo.lastLoginTime = DateTime.Now.Ticks;
                    appData.userInfo.dialFree = configData.gameConfig[37].Value;
                    appData.userInfo.freeAllSkillTimes = configData.gameConfig[44].Value;
                    appData.userInfo.VedioChestMax = 0;
                    appData.userInfo.VedioBossReviveMax = 0;
                    appData.userInfo.VedioCoinMax = 0;
                    appData.userInfo.VedioDialMax = 0;
                    appData.userInfo.VedioDiamondMax = 0;
                    appData.userInfo.VedioReviveMax = 0;

                    appData.userInfo.commit();

                    appData.iapData.todayAdCount = 0;
                    appData.iapData.commit();

                    appData.taskData.Reset();

                    new SaveUserInfoCmd(this).Send();
                    new SaveTaskDataCmd(this).Send();
                    new SaveIapCmd(this).Send();

                    appData.battleResultBoxData.Reset();
                    new SaveBattleResultBoxDataCmd(this).Send();

                    new IAPRewardCmd(this).Send();
                }
             // Sent on every launch, whether or not the day changed.
             new UpdateTaskCmd(this).Send(TaskConditionType.Daily_Login,0,1);
             platformSystem.UpdateNotchHeight();
             // Both branches raise transitionSystem.time to at least 2 before switching stage.
             if(appData.guideData.isOpenGuideBattle){
                 if(transitionSystem.time<2){
                        transitionSystem.time = 2f;
                    }
                    RunWithStage(new BattleLoadingStage(), new BattleLoadingData()
                    {
                        trialWeaponId = configData.gameConfig[79].Value,  //新手战斗用武器
                        battleType = BattleType.PvP


                    });
            }else{
                 if(transitionSystem.time<2){
                        transitionSystem.time = 2f;
                    }
                RunWithStage(new LobbyStage(), new LobbyStageData()
                {



                });
            }
               


            }).Catch(ex =>
            {
                AppLog.Log(ex);
                cpsSystem.EventRequest("1007", "1");
                cpsSystem.EventRequest("1008", "1");
            });


        }).Catch(e =>
        {
            AppLog.Log(e);
            cpsSystem.EventRequest("1007", "1");
            cpsSystem.EventRequest("1008", "1");
        });
    }

    /// <summary>
    /// On the Windows editor and non-device Android the id is a fixed prefix plus five random
    /// digits, each 0 to 8 because the int overload of Random.Range excludes its maximum, so it
    /// differs per call; iOS returns the stored deviceInfo value, a real Android device the native
    /// getDeviceId result, and any other platform the bare prefix.
    /// </summary>
    private string GetDevice()
    {
        AppLog.Log("App登录模块--AppgetDevice" + Application.platform + "RuntimePlatform.WindowsEditor" + RuntimePlatform.WindowsEditor);
        string REDEEM_PRAM = "abcdefggg";

        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                //                领取随机数
                AppLog.Log("WindowsEditor----------本地测试");
                REDEEM_PRAM = REDEEM_PRAM + UnityEngine.Random.Range(0, 9).ToString() + UnityEngine.Random.Range(0, 9).ToString() + UnityEngine.Random.Range(0, 9).ToString() + UnityEngine.Random.Range(0, 9).ToString() + UnityEngine.Random.Range(0, 9).ToString();
                break;
            case RuntimePlatform.IPhonePlayer:
                //ios获取设备码
                AppLog.Log("IPhonePlayer");
                REDEEM_PRAM = deviceSystem.deviceInfo.device;
                break;
            case RuntimePlatform.Android:
                //                领取随机数
                if (!platformSystem.realDevice)
                {
                    REDEEM_PRAM = REDEEM_PRAM + UnityEngine.Random.Range(0, 9).ToString() + UnityEngine.Random.Range(0, 9).ToString() + UnityEngine.Random.Range(0, 9).ToString() + UnityEngine.Random.Range(0, 9).ToString() + UnityEngine.Random.Range(0, 9).ToString();
                }
                else
                {
                    REDEEM_PRAM = platformSystem.NativeCall<string>("getDeviceId");
                }
                break;
        }
        return REDEEM_PRAM;
    }

}
