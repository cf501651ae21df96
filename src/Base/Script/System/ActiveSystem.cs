/*
 * Builds the ActiveView from its prefab during init, places it on the UI layer and registers its
 * ActiveMediator before base init runs; when started it calls the ad system's ShowScreenInsertion
 * with false.
 */
using UnityEngine;

public class ActiveSystem : BaseSystem
{

    public override RSG.IPromise DoInit()
    {
        
        var asset = app.assetSystem.LoadGameObject("Active/Prefabs/ActiveView");
        var activeObj = Instantiate(asset);

        app.layerSystem.addToUILayer(activeObj.GetComponent<RectTransform>());
        AddMediator(activeObj.GetComponent<ActiveMediator>());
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
