/*
 * DoInit instantiates the download game view prefab, adds it to the UI layer and registers its
 * DownloadGameMediator. Start and stop only defer to the base system.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class DownloadGameSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject go = GameObject.Instantiate(app.assetSystem.LoadGameObject("DownloadGame/Prefabs/DownloadGameView"));
        app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());
        AddMediator(go.GetComponent<DownloadGameMediator>());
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
