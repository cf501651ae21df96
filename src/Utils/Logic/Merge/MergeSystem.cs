/*
 * Sets up the merge screen from a view that already exists on the Canvas's LobbyMediator rather
 * than from a prefab. It puts the view on the UI layer and registers three mediators found on that
 * same node, one for the merge board and two for the coin and diamond effects.
 */
using UnityEngine;
using SYVITRA;
using UnityEngine.UI;

using DG.Tweening;
using RSG;

public class MergeSystem : BaseSystem
{
    private GameObject node;
    
    public override IPromise DoInit()
    {

        this.node = GameObject.Find("Canvas").GetComponent<LobbyMediator>().mergeView;
        app.layerSystem.addToUILayer(this.node.GetComponent<RectTransform>());

        var root = node.GetComponent<MergeMediator>();

        this.AddMediator(root);
       
        var mediator = node.GetComponent<CoinEffectMediator>();

        this.AddMediator(mediator);

        var diamondMediator = node.GetComponent<DiamondEffectMediator>();

        this.AddMediator(diamondMediator);

        return base.DoInit();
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
