/*
 * Loads and instantiates the NewbieEquipView prefab, puts it on the UI layer and registers its
 * NewbieEquipMediator. Starting the system calls ShowScreenInsertion with false.
 */
using UnityEngine;
using RSG;

public class NewbieEquipSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var node = GameObject.Instantiate(app.assetSystem.LoadGameObject("NewbieEquip/Prefabs/NewbieEquipView"));
        app.layerSystem.addToUILayer(node.GetComponent<RectTransform>());
        AddMediator(node.GetComponent<NewbieEquipMediator>());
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
