/*
 * Loads and instantiates the weapon trial prefab, attaches it to the UI layer and registers its
 * WeaponTrialMediator; start and stop only defer to the base system.
 */
using UnityEngine;

public class WeaponTrialSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject view = app.assetSystem.LoadGameObject("WeaponTrial/Prefabs/WeaponTrial");
        view = Object.Instantiate(view);
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<WeaponTrialMediator>());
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
