/*
 * Instantiates the RankView prefab into the UI layer and adds its RankMediator and
 * DiamondEffectMediator, both taken from the same root object. DoStart passes false to the ad
 * system's ShowScreenInsertion.
 */
using RSG;
using UnityEngine;

public class RankSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject viewObj = GameObject.Instantiate(app.assetSystem.LoadGameObject("Rank/Prefabs/RankView"));
        app.layerSystem.addToUILayer(viewObj.GetComponent<RectTransform>());
        AddMediator(viewObj.GetComponent<RankMediator>());
        DiamondEffectMediator mediator = viewObj.GetComponent<DiamondEffectMediator>();
        AddMediator(mediator);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion(false);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
       
        return base.DoStop();
    }
}
