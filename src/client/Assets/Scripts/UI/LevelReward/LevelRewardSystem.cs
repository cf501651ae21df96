/*
 * Instantiates the level reward prefab on the UI layer and registers its mediator; DoStart calls
 * the ad system's ShowScreenInsertion with false.
 */
using UnityEngine;

public class LevelRewardSystem : BaseSystem
{
    public override RSG.IPromise DoInit()
    {
        var ui = Instantiate(app.assetSystem.LoadGameObject("LevelReward/Prefabs/LevelUpAward"));
        app.layerSystem.addToUILayer(ui.GetComponent<RectTransform>());
        AddMediator(ui.GetComponent<LevelRewardMediator>());
        return base.DoInit();
    }
    public override RSG.IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion(false);//插屏广告
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

}
