/*
 * Opens the settings panel: DoInit instantiates the setting prefab on the UI layer with its
 * SettingMediator, DoStart sends an analytics event and calls the ad system's screen insertion
 * with false, and showService adds the contact panel's ServiceMediator to this same system.
 */
using UnityEngine;
using RSG;

public class SettingSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject gameObject = (GameObject)Object.Instantiate(app.assetSystem.LoadGameObject("Platform/Setting"));
        app.layerSystem.addToUILayer(gameObject.GetComponent<RectTransform>());
        AddMediator(gameObject.GetComponent<SettingMediator>());
        return base.DoInit();
    }

    public override IPromise DoStart()
    {

        app.cpsSystem.EventRequest("920001", "1");
        app.adSystem.ShowScreenInsertion(false);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    internal void showService()
    {
        GameObject gameObject = (GameObject)Object.Instantiate(app.assetSystem.LoadGameObject("Platform/Service"));
        app.layerSystem.addToUILayer(gameObject.GetComponent<RectTransform>());
        AddMediator(gameObject.GetComponent<ServiceMediator>());
    }
}
