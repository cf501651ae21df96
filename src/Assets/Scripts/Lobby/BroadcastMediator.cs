/*
 * Shows in-battle banners: the opening animation when the battle data raises show-start, and a
 * kill-streak tip when the player's kill count changes. The opening animation runs 3 seconds,
 * after which the start time and the fight state are set and committed, so fighting begins only
 * after it. Tips hide themselves after 3 seconds via Invoke, and DoStop cancels any pending hide.
 */
using System;
using DG.Tweening;
using DragonBones;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class BroadcastMediator : BaseMediator
{
    public Image BroadCast;
    private BattleData battleData;
    private CurrentAttributeComponent currentAttributeComponent;
    private Sequence getSkillImgTween;
    [SerializeField] private UnityArmatureComponent kaizhan;
    [SerializeField] private UnityArmatureComponent UpDan;
    public override IPromise DoInit()
    {
        battleData = (BattleData) stageData;
        BroadCast.gameObject.SetActive(false);
        currentAttributeComponent = battleData.playerInfo.GetComponent<CurrentAttributeComponent>();
        regist(currentAttributeComponent, "kill-count-change",OnKill);
        regist(battleData, "show-start",showBattle);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        CancelInvoke();
        return base.DoStop();
    }

    private void showBattle(object[] args)
    {
        if (!battleData.trailAllSkill)
        {
            app.adSystem.ShowScreenInsertion(false);
        }
        var obj = kaizhan.gameObject;
        if (battleData.battleType == BattleType.Normal)
        {
            DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            // In normal battles, the dan-up animation replaces the usual one when the player
            // already holds the current dan's full stars, such as 3 of 3.
            obj = danRewardInfo.config.Star == app.appData.userInfo.DanStar?UpDan.gameObject:kaizhan.gameObject;
        }

        obj.SetActive(true);
        app.updateSystem.regist(new DelayAction(3,()=>{

            // The results panel measures battle duration from this startTime.
            battleData.startTime = DateTime.Now;
            battleData.state = GameState.Fight;
            battleData.commit();
            obj.SetActive(false);
            if (app.appData.guideData.guideIndex < 1)
            {
                app.appData.guideData.guideIndex = 1;
                app.appData.guideData.commit();
            }
        }));
    }

    private void OnKill(object[] obj)
    {
        // Counts above 10 reuse the kill10 tip.
        var killCount = Mathf.Min(currentAttributeComponent.killCount, 10);
        BroadCast.overrideSprite = app.assetSystem.LoadBattleTipsAsset("kill"+killCount);
        showBroadCast();
    }

    private void showBroadCast()
    {
        BroadCast.SetNativeSize();
        // Cancelling the pending hide restarts the 3-second timer on each new kill.
        CancelInvoke("hide");
        BroadCast.gameObject.SetActive(true);
        Invoke("hide",3);
    }
    private void hide()
    {
        BroadCast.gameObject.SetActive(false);
    }
}
