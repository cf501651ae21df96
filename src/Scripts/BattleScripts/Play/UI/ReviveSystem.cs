/*
 * Opens revive prompts. On the battle data's show-revive and show-boss-revive events it loads the
 * matching prefab and instantiates a copy. It then places the copy on the UI layer and adds its
 * mediator to this system.
 */
using RSG;
using System;
using UnityEngine;

public class ReviveSystem : BaseSystem
{
    private BattleData battleData;

    public override IPromise DoInit()
    {
        this.battleData = (this.stageData as BattleData);
        regist(battleData, "show-revive", this.showRevive);
        regist(battleData, "show-boss-revive", this.showBossRevive);
        return base.DoInit();
    }

    private void showRevive(object[] obj)
    {
        // LoadGameObject returns the prefab; the copy made by Instantiate is what gets shown.
        GameObject reviveObj = app.assetSystem.LoadGameObject("Battle/UI/Revive/Revive");
        reviveObj = UnityEngine.Object.Instantiate(reviveObj);
        var res = reviveObj.GetComponent<ReviveMediator>();
        // The kill tip is set from the event arguments before the mediator is added.
        res.SetKillTip(obj);
        app.layerSystem.addToUILayer(reviveObj.GetComponent<RectTransform>());
        this.AddMediator(res);
    }

    private void showBossRevive(object[] obj)
    {
        GameObject reviveObj = app.assetSystem.LoadGameObject("Battle/UI/Revive/BossRevive");
        reviveObj = UnityEngine.Object.Instantiate(reviveObj);
        app.layerSystem.addToUILayer(reviveObj.GetComponent<RectTransform>());
        this.AddMediator(reviveObj.GetComponent<BossReviveMediator>());
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
