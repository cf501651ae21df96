/*
 * Loads and instantiates the role trial prefab, puts it on the UI layer and registers its
 * RoleTrialMediator during init. Start then calls ShowScreenInsertion(false) before continuing.
 */
using UnityEngine;

public class RoleTrialSystem : BaseSystem
{
    public override RSG.IPromise DoInit()
    {
      var panel = UnityEngine.GameObject.Instantiate(app.assetSystem.LoadGameObject("RoleTrial/Prefabs/RoleTrial"));
      app.layerSystem.addToUILayer(panel.GetComponent<RectTransform>());
      AddMediator(panel.GetComponent<RoleTrialMediator>());
      return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion(false);
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }
}
