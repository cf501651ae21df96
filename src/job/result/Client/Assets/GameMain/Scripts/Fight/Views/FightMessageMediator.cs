/*
 * Shows battle messages queued in the message component's showText list. Each "show-message" event
 * writes every pending entry into the label and plays a looping two-second DOTween. Each loop step
 * drops the front entry, refreshes the label and pauses the tween once the list is empty. The
 * tween is built once and reused, so later messages resume it instead of making new ones. When the
 * game ends with the local player winning, the message box is hidden.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FightMessageMediator : BaseMediator
{
    public Image MessageBack;
    public Text Message;
    private BattleData battleData;
    private Tween messageTween;

    public override RSG.IPromise DoInit()
    {
        this.battleData = (BattleData) stageData;
        regist(battleData.messageComponent, "show-message", ShowMessage);
        regist(battleData, "state-change", OnGameStateChange);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    private void ShowMessage(object[] obj)
    {
        SetShowText();
        InitMessageTween();
        messageTween.Play();
    }

    private void SetShowText()
    {
        // Joins the entries with no separator, so entries "A" and "B" read "AB" until the front
        // one is removed.
        Message.text = string.Join("", battleData.messageComponent.showText);
    }

    /// <summary>
    /// 限制消息的时间间隔
    /// </summary>
    void InitMessageTween()
    {
        // SetAutoKill(false) keeps the tween alive after it is built, so later messages only call
        // Play on the same paused tween.
        if (messageTween != null)
        {
            return;
        }

        float timeCount = 0;
        float singleShowTimer = 2; // 每一条消息的展示时间，限制上一条消息的时间

        // Tweens a throwaway counter from 0 to 1 over 2 seconds purely as a timer; with infinite
        // loops, OnStepComplete fires every 2 seconds.
        messageTween = DOTween.To(() => timeCount, a => timeCount = a, 1, singleShowTimer).OnStepComplete(() =>
        {
            if (battleData.messageComponent.showText.Count > 0)
            {
                battleData.messageComponent.showText.RemoveAt(0);
            }

            // Refreshes the label and calls Play again, so the loop keeps running until the pause
            // below.
            ShowMessage(null);
            if (battleData.messageComponent.showText.Count <= 0)
            {
                messageTween.Pause();
            }
        }).SetLoops(-1).SetAutoKill(false);
    }

    private void OnGameStateChange(object[] obj)
    {
        if (battleData.state == GameState.GameOver)
        {
            if (battleData.IsPlayer(battleData.entityComponent.GetWinPlayer()))
            {
                MessageBack.gameObject.SetActive(false);
                Message.gameObject.SetActive(false);
            }
        }
    }
}
