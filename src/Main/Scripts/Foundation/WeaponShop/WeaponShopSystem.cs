/*
 * Loads the weapon shop prefab into the UI layer and registers its WeaponShopMediator; starting
 * the system calls ShowScreenInsertion(false) on the ad system.
 */
using UnityEngine;

public class WeaponShopSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject view = Object.Instantiate(app.assetSystem.LoadGameObject("WeaponShop/Prefabs/WeaponShop"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<WeaponShopMediator>());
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
