/*
 * Opens the video-box popup for one slot. It stores the slot as system data read by
 * VideoBoxMediator, instantiates the VideoBoxView prefab, puts it on the UI layer and registers
 * the mediator.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using RSG;

public class VideoBoxSystem : BaseSystem
{
    private SlotInfo slotInfo;

    public VideoBoxSystem(SlotInfo _slotInfo){
        slotInfo = _slotInfo;
    }

    public override IPromise DoInit()
    {
		AddSystemData(slotInfo);

		GameObject newWeapon = app.assetSystem.LoadGameObject("Merge/Prefabs/VideoBoxView");
        newWeapon = GameObject.Instantiate(newWeapon);

        var newWeaponMediator = newWeapon.GetComponent<VideoBoxMediator>();

        app.layerSystem.addToUILayer(newWeapon.GetComponent<RectTransform>());

        this.AddMediator(newWeaponMediator);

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
