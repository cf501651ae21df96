/*
 * Loads the BattleResultPlunder prefab, clones it onto the UI layer and registers its
 * BattleResultPlunderMediator, whose DoInit builds the result screen. Start and stop only defer to
 * the base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleResultPlunderSystem : BaseSystem
{
    override public IPromise DoInit()
    {
        GameObject node = app.assetSystem.LoadGameObject("Battle/UI/BattleResultPlunder");
        node = GameObject.Instantiate(node);
        app.layerSystem.addToUILayer(node.GetComponent<RectTransform>());
        AddMediator(node.GetComponent<BattleResultPlunderMediator>());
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
