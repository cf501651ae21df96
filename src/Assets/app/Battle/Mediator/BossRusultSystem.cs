/*
 * Loads the BossResult prefab, clones it onto the UI layer and registers its BossRusultMediator,
 * which builds the boss result screen. Start and stop only defer to the base class.
 */
using UnityEngine;
using UnityEngine.UI;
public class BossRusultSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject node = app.assetSystem.LoadGameObject("Battle/UI/Boss/BossResult");
        node = GameObject.Instantiate(node);
        app.layerSystem.addToUILayer(node.GetComponent<RectTransform>());
        AddMediator(node.GetComponent<BossRusultMediator>());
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
