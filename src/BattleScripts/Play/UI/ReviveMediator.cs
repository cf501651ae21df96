/*
 * Offers an ad-paid revive after the player dies, over a ten-second countdown. A continue button
 * appears once the countdown reaches its fifth second. Pressing it, or letting the countdown run
 * out, moves the battle to settlement through GameOver. A finished ad calls Revive, which restores
 * the player only if the fight is still running. Each path sends tracking events chosen by whether
 * this is the first battle, and every exit removes the mediator from its system.
 */
using RSG;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ReviveMediator : BaseMediator
{
    [SerializeField] private Text killTip;
    /// <summary>
    /// Countdown length in seconds; Show copies it into timer.
    /// </summary>
    private float time = 10;
    [SerializeField] private Text countDown;

    private float showContinueTime = 5;

    [SerializeField] private Text wudiTip;
    [SerializeField] private Button reviveBtn;
    [SerializeField] private Button continueBtn;
    private float timer;

    private BattleData battleData;

    public override IPromise DoInit()
    {
        this.battleData = this.stageData as BattleData;

        app.touchSystem.Regist(reviveBtn, ClickRevive);
        app.touchSystem.Regist(continueBtn, ClickContinue);
        regist(battleData, "state-change", OnStateChange);
        Show();

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        UnityEngine.Object.Destroy(this.gameObject);
        return base.DoStop();
    }

    private void Show()
    {
        // The event sent depends on the case: a first battle with no revive yet, or any battle
        // that is not the first.
        if (battleData.isFirstBattle == 1 && battleData.ReviveTimes == 0)
        {
            app.cpsSystem.EventRequest("109", "1");
        }
        if (battleData.isFirstBattle == 0)
        {
            app.cpsSystem.EventRequest("9", "1");
        }

        timer = time;
        updateCountDown();
        continueBtn.gameObject.SetActive(false);
        app.adSystem.ShowBanner();

        // The number of invincible seconds comes from the duration of buff config "b_22_2".
        wudiTip.text = string.Format("复活后{0}秒无敌", app.configData.buffConfigs["b_22_2"].Time);
    }

    /// <summary>
    /// Receives the show-revive event arguments. A non-null first element is the name shown in the
    /// kill tip; otherwise the tip is blank.
    /// </summary>
    public void SetKillTip(object[] obj)
    {
        if (obj[0] != null)
        {
            string bullet = (string)obj[0];
            killTip.text = bullet + "击败了你";
            return;
        }
        killTip.text = "";
    }

    private void OnStateChange(object[] obj)
    {
        if (battleData.state >= GameState.GameOver)
        {
            this.system.RemoveBean(this);
        }
    }

    private void GameOver()
    {
        // Settlement state and rank are set and committed before the mediator removes itself.
        battleData.ShowSettlement = true;
        battleData.state = GameState.Settlement;
        battleData.refreshEnityRank();

        battleData.commit();
        this.system.RemoveBean(this);

        if (battleData.isFirstBattle == 0)
        {
            app.cpsSystem.EventRequest("11", "1");
        }
    }

    private void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            updateCountDown();
            // The cast truncates, so this holds while timer is in [5, 6). Once shown, the button
            // stays visible.
            if ((int)timer == 5)
            {
                if (!continueBtn.gameObject.activeSelf)
                {
                    continueBtn.gameObject.SetActive(true);
                }
            }
            if (timer <= 0)
            {
                if (battleData.isFirstBattle == 1)
                {
                    app.cpsSystem.EventRequest("113", "1");
                }
                if (battleData.isFirstBattle == 0)
                {
                    app.cpsSystem.EventRequest("930010", "1");
                }
                GameOver();
            }
        }
    }

    private void updateCountDown()
    {
        // Truncates, so 9.3 shows "9" and the last fraction of a second shows "0".
        int value = (int)timer;
        if (!value.ToString().Equals(countDown.text))
        {
            countDown.text = ((int)timer).ToString();
        }
    }

    private void ClickContinue()
    {
        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("112", "1");
        }
        if (battleData.isFirstBattle == 0)
        {
            app.cpsSystem.EventRequest("930010", "1");
        }
        GameOver();
    }

    private void ClickRevive()
    {
        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("110", "1");
        }
        if (battleData.isFirstBattle == 0)
        {
            app.cpsSystem.EventRequest("10", "1");
        }
        // Config entry 100 is passed as the rate for the video ad.
        int videoRate = app.configData.gameConfig[100].Value;
        app.adSystem.PlayRateVideoAd(videoRate, 1, (isOver, adType) =>
        {
            if (isOver)
            {
                Revive();
            }
        });
    }

    private void Revive()
    {

        app.cpsSystem.EventRequest("3008", "1");

        // The ad may finish after the battle has moved on. In that case nothing is restored, but
        // the mediator still goes away.
        if (battleData.state == GameState.Fight)
        {
            if (battleData.isFirstBattle == 1)
            {
                app.cpsSystem.EventRequest("111", "1");
            }
            if (battleData.isFirstBattle == 1 && battleData.ReviveTimes < 6)
            {
                // Uses the count from before this revive: with 2 earlier revives the id is "201".
                app.cpsSystem.EventRequest((200 + battleData.ReviveTimes - 1).ToString(), "1");
            }
            // Stops Update so the timeout cannot also trigger GameOver.
            timer = 0;
            battleData.ReviveTimes++;
            battleData.playerInfo.revive(battleData, app);
        }
        this.system.RemoveBean(this);
    }
}
