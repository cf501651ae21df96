/*
 * DoInit instantiates the role and equipment view prefab, places it on the UI layer and registers
 * its RoleAndEquipMediator. DoStart calls ShowScreenInsertion with false before the base start.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class RoleAndEquipSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject go = GameObject.Instantiate(app.assetSystem.LoadGameObject("RoleAndEquip/Prefabs/RoleAndEquipView"));
        app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());
        AddMediator(go.GetComponent<RoleAndEquipMediator>());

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
