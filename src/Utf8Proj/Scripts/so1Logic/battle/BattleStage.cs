/// <summary>
/// Sets up and runs a battle stage. DoInit sizes the fx, attribute and item pools and takes
/// stageData as BattleData. It then registers the battle systems in a fixed order, adding
/// BossUISystem only for boss battles, GuideSystem during the guide and GMSystem when Config.openGm
/// is set. DoStart shows the banner and hides the transition. It loops the battle music and reports
/// an event on the first battle. It replaces any loading time below 3 with 2.5, then signals the UI
/// through ShowStart and commit. DoStop destroys the fx pool.
/// </summary>
public class BattleStage : BaseStage
{
    private BattleData battleData;
    private SkillInfo normalSkill;


    public override RSG.IPromise DoInit()
    {
        FxEntityPool.Init(50);
        AttributeComponentPool.Init(700);
        ItemPool.Init(500);
        battleData = (BattleData)stageData;
        AddSystem(new MapSystem());
        AddSystem(new DropSystem());
        AddSystem(new BoxSystem());
        AddSystem(new RoleSystem());
        AddSystem(new HpSystem());
        AddSystem(new ChargeBarSystem());
        AddSystem(new FxSystem());
        AddSystem(new DamageSystem());
        AddSystem(new SafeAreaSystem());
        AddSystem(new BattleSystem());
        AddSystem(new ReviveSystem());
        AddSystem(new CastSystem());
        AddSystem(new FightUISystem(new FightUIData()));
        if (battleData.battleType == BattleType.Boss) {
            AddSystem(new BossUISystem());
        }
        if (app.appData.guideData.isGuide)
        {
            AddSystem(new GuideSystem());
        }
        // 开启调试
        if (Config.openGm)
        {
            AddSystem(new GMSystem());
        }
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        app.adSystem.ShowBanner();
        app.transitionSystem.Hide();
        app.audioSystem.PlayMusic("battle", true);

        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("100", "1");
        }

        if(battleData.battleLoadingData.time < 3f)
        {
            battleData.battleLoadingData.time = 2.5f;
        }


        // 通知 ui 开始
        battleData.ShowStart();
        battleData.commit();
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        FxEntityPool.Destroy();
        return base.DoStop();
    }

}
