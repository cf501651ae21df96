/*
 * Builds the boss battle HUD from one prefab and registers its BossUI, BossRank and BossHead
 * mediators. It reacts to two battle events: game-over opens the boss result system, and
 * show-kill-boss-tip spawns a kill tip. DoStop destroys the HUD object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossUISystem : BaseSystem
{
    GameObject node;
    BattleData battleData;
    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        node = app.assetSystem.LoadGameObject("Battle/UI/Boss/BossUI");
        node = GameObject.Instantiate(node);
        app.layerSystem.addToUILayer(node.GetComponent<RectTransform>());
        AddMediator(node.GetComponentInChildren<BossUI>());
        AddMediator(node.GetComponentInChildren<BossRank>());
        AddMediator(node.GetComponentInChildren<BossHead>());
        regist(battleData, "game-over", showSettlement);
        regist(battleData, "show-kill-boss-tip", ShowKillBossTip);

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        if (node != null)
        {
            Destroy(node);
        }
        return base.DoStop();
    }

    void showSettlement(object[] obj)
    {
        stage.AddSystem(new BossRusultSystem());
    }

    void ShowKillBossTip(object[] obj)
    {
        // This local node shadows the field, so the HUD object that DoStop destroys is kept. Each
        // tip is a separate clone that removes itself.
        GameObject node = app.assetSystem.LoadGameObject("Battle/UI/Boss/KillBossTips");
        node = GameObject.Instantiate(node);
        app.layerSystem.addToUILayer(node.GetComponent<RectTransform>());
        var m = node.GetComponentInChildren<KillBossTipMediator>();
        // The event's first argument must be the name string. It is set before the mediator is
        // registered.
        m.setName((string)obj[0]);
        AddMediator(m);
    }
}
