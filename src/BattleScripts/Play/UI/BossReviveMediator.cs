/*
 * Shows the revive prompt after a death in a boss fight. It runs a countdown whose length depends
 * on how often the player has died, and a diamond price that falls as the countdown runs. Watching
 * a rewarded ad or paying enough diamonds revives at once, and reaching zero revives for free.
 * Every path ends in Revive, which zeroes the timer, restores the player and removes the mediator
 * from its system. The mediator also removes itself once the battle state reaches GameOver or
 * later.
 */
using RSG;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BossReviveMediator : BaseMediator
{
    [SerializeField] private Text countDown;
    [SerializeField] private Text DamageCount;
    [SerializeField] private Button adReviveBtn;
    [SerializeField] private Button diamondReviveBtn;
    private float timer;
    private int needDiamond;
    private BattleData battleData;
    private float diamondRate;

    /// <summary>
    /// 初始化
    /// </summary>
    public override IPromise DoInit()
    {
        this.battleData = this.stageData as BattleData;
        app.touchSystem.Regist(adReviveBtn, ClickAdRevive);
        app.touchSystem.Regist(diamondReviveBtn, ClickDiamondRevive);
        regist(battleData, "state-change", this.OnStateChange);
        // Config entry 69 scales the price for every three seconds left.
        diamondRate = app.configData.gameConfig[69].Value;
        timer = GetTimeCount(battleData.playerInfo.GetComponent<CurrentAttributeComponent>().DeadCount);
        // Starting from 0 makes the first UpdateDiamond write the label for any non-zero price.
        needDiamond = 0;
        UpdateDiamond();

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        updateCountDown();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        UnityEngine.Object.Destroy(this.gameObject);
        return base.DoStop();
    }

    private void UpdateDiamond()
    {
        // Price is ceil(timer / 3 * rate): 10 seconds left at rate 2 costs ceil(6.67) = 7, and the
        // price drops as the timer falls.
        int needSet = Mathf.CeilToInt(timer / 3 * diamondRate);
        if (needDiamond != needSet)
        {
            needDiamond = needSet;
            DamageCount.text = string.Format("x{0}", needDiamond);
        }
    }

    private int GetTimeCount(int deadCount)
    {
        int max_time = app.configData.gameConfig[74].Value;
        int space_time = app.configData.gameConfig[73].Value;
        // Time grows with each death and is capped by entry 74. For example, 2 deaths at interval
        // 5 with cap 15 give 10 seconds. Zero deaths give 0, so Update never counts down and no
        // automatic revive happens.
        return Mathf.Min(deadCount * space_time, max_time);
    }

    /// <summary>
    /// 战斗结束处理
    /// </summary>
    private void OnStateChange(object[] obj)
    {
        if (battleData.state >= GameState.GameOver)
        {
            this.system.RemoveBean(this);
        }
    }

    private void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            updateCountDown();
            UpdateDiamond();
            if (timer <= 0)
            {
                Revive();
            }
        }
    }

    private void updateCountDown()
    {
        // Rounds up, so 9.3 seconds shows "10".
        int value = Mathf.CeilToInt(timer);
        if (!value.ToString().Equals(countDown.text))
        {
            countDown.text = value.ToString();
        }
    }

    private void ClickAdRevive()
    {
        app.adSystem.PlayRewardedVideoAd(AdPosId.normal, (isOver, type) =>
        {
            // The ad result can arrive later, so it revives only when the video finished and the
            // fight is still on.
            if (isOver && battleData.state == GameState.Fight)
            {
                app.cpsSystem.EventRequest("51004", "1");
                Revive();
            }
        });
    }

    private void ClickDiamondRevive()
    {
        if (app.appData.userInfo.diamonds < needDiamond)
        {
            app.tipsSystem.Show("您的钻石不足无法复活");
            return;
        }
        app.cpsSystem.EventRequest("51003", "1");
        app.appData.userInfo.diamonds -= needDiamond;
        app.appData.userInfo.commit();
        new SaveUserInfoCmd(app).Send();
        Revive();
    }

    private void Revive()
    {
        // Keeps Update from calling Revive a second time.
        timer = 0;
        battleData.playerInfo.revive(battleData, app);
        app.cpsSystem.EventRequest("51002", "1");
        this.system.RemoveBean(this);
    }
}
