/*
 * Starts a battle load. DoInit sizes the attribute and item pools and adds the BattleLoadingSystem
 * that builds the battle, and DoStart reports event "50001" before the base start.
 */
using System.Numerics;
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleLoadingStage : BaseStage
{
    public override IPromise DoInit()
    {
        AttributeComponentPool.Init(900);
        ItemPool.Init(700);
        var stageData = base.stageData as BattleLoadingData;
        AddSystem(new BattleLoadingSystem(), new IData[] { });
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        var isGuide = app.appData.guideData.isGuide;
        app.cpsSystem.EventRequest("50001","1");
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
