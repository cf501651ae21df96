/*
 * Shows box progress as a percentage (battleResultBoxData value over max) and animates it on
 * "change-box-exp". The coroutine counts percent up by one per frame to the new value and wraps to
 * zero at 100. After half a second, if value has reached max, it sends OpenBattleResultBoxCmd and
 * adds a RewardSystem to the stage for any non-null result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏战斗信息界面中介者类
/// </summary>
public class BattleResultBoxMediator : BaseMediator
{
    BattleData battleData;
    FightUIData fightUIData;

    [SerializeField]
    Slider expSlider;
    [SerializeField]
    Text textPercent;

    [SerializeField]
    GameObject lightAnim;

    int percent = 0;
    int endPercent = 0;

    public override RSG.IPromise DoInit()
    {
        battleData = this.stageData as BattleData;
        fightUIData = this.systemData as FightUIData;

        expSlider.maxValue = 100f;
        // Float division, then truncation. Example: value 1 and max 3 give 33.
        percent = (int)((float)app.appData.battleResultBoxData.GetValue() /
            (float)app.appData.battleResultBoxData.GetMax() * 100
            );
        expSlider.value = percent;
        textPercent.text = percent + "%";

        regist(fightUIData, "change-box-exp", this.ChangBoxExp);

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

    void ChangBoxExp(object[] obj)
    {
        endPercent = (int)((float)app.appData.battleResultBoxData.GetValue() /
            (float)app.appData.battleResultBoxData.GetMax() * 100
            );
        // Capped at 100 so the count-up stops at a full bar.
        endPercent = Mathf.Min(endPercent, 100);
        // Each event starts a new coroutine. percent carries over from the last value shown.
        StartCoroutine(expAction());
    }

    IEnumerator expAction()
    {
        expSlider.value = percent;
        textPercent.text = percent + "%";
        while (percent < endPercent)
        {
            percent++;
            expSlider.value = percent;
            textPercent.text = percent + "%";
            yield return null;
        }

        // Reaching 100 puts the bar back to 0 for the next fill.
        if (percent >= 100)
        {
            percent = 0;
            expSlider.value = percent;
            textPercent.text = percent + "%";
        }

        yield return new WaitForSeconds(0.5f);

        // Re-reads the data instead of using endPercent, so the box opens only when value has
        // reached max.
        if (app.appData.battleResultBoxData.GetValue() >= app.appData.battleResultBoxData.GetMax())
        {
            new OpenBattleResultBoxCmd(app).Send().Then((v) =>
            {
                if (v != null)
                {
                    stage.AddSystem(new RewardSystem((RewardData)v));
                }
            });
        }
    }
}
