/*
 * Instantiates the weapon view prefab, places it at (-2000, 200, 0) and registers its
 * UIWeaponMediator with this system.
 */
using UnityEngine;

public class UIWeaponSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject view = Object.Instantiate(app.assetSystem.LoadGameObject("UIWeapon/Prefabs/UIWeaponView"));
        view.transform.position = new Vector3(-2000, 200, 0);
        AddMediator(view.GetComponent<UIWeaponMediator>());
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
