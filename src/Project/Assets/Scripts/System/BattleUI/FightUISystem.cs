/*
 * Builds the battle screen's UI system. The constructor attaches the given FightUIData to the
 * system. DoInit finds the "Canvas" object, adds its mediator components to this system, and then
 * runs the base init. The battle-result mediator is added only outside Boss battles. A
 * "show-Up-Dan" event on the FightUIData creates a dan-change panel and adds it at runtime.
 */
using UnityEngine;

/// <summary>
/// 游戏界面系统
/// </summary>
public class FightUISystem : BaseSystem
{

    FightUIData fightUIData;
    public FightUISystem(FightUIData fightUIData)
    {
        this.fightUIData = fightUIData;
        // Attached in the constructor, so the data is already on the system before DoInit runs.
        AddSystemData(fightUIData);
    }
    public override RSG.IPromise DoInit()
    {
        var ui = GameObject.Find("Canvas");

        // The joystick mediator is looked up anywhere in the Canvas hierarchy. The other mediators
        // are read from the Canvas object itself.
        AddMediator(ui.GetComponentInChildren<JoystickMediator>());
        AddMediator(ui.GetComponent<FightUIMediator>());
        AddMediator(ui.GetComponent<SkillUIMediator>());
        AddMediator(ui.GetComponent<FightMessageMediator>());
        AddMediator(ui.GetComponent<SkillChooseMediator>());
        AddMediator(ui.GetComponent<BroadcastMediator>());
        AddMediator(ui.GetComponent<ArrowMediator>());
        AddMediator(ui.GetComponent<MapAlertMediator>());
        AddMediator(ui.GetComponent<MiniMapMediator>());

        // This is a direct cast, so a stage whose data is not BattleData throws here.
        var battleData = (BattleData)this.stageData;
        var battleResultMB = ui.GetComponent<BattleResultMediator>();
        // In a Boss battle the result mediator is never added, so its view is only switched off.
        if (battleData.battleType == BattleType.Boss)
        {
            battleResultMB.BattleResultView.SetActive(false);
        }
        else
        {
            AddMediator(battleResultMB);
        }

        regist(fightUIData, "show-Up-Dan", ShowUpDanpanel);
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
    void ShowUpDanpanel(object[] obj)
    {

        // Each event makes a new copy of the prefab, puts it on the UI layer, and then adds its
        // DanChangeMediator to this system.
        var dan = GameObject.Instantiate(app.assetSystem.LoadGameObject("Battle/UI/DanChange/DanChange"));
        app.layerSystem.addToUILayer(dan.GetComponent<RectTransform>());
        AddMediator(dan.GetComponent<DanChangeMediator>()); 
    }
}
