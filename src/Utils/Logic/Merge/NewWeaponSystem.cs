/*
 * Opens the new-weapon popup for one slot. It stores the slot as system data, instantiates the
 * NewWeaponView prefab, puts it on the UI layer and registers its NewWeaponMediator. Starting the
 * system calls ShowScreenInsertion with true before the base start.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using RSG;

public class NewWeaponSystem : BaseSystem
{
    private SlotInfo slotInfo;

    public NewWeaponSystem(SlotInfo _slotInfo){
        slotInfo = _slotInfo;
    }

    public override IPromise DoInit()
    {
		// NewWeaponMediator.DoInit reads this slot back as its systemData.
		AddSystemData(slotInfo);

		GameObject newWeapon = app.assetSystem.LoadGameObject("Merge/Prefabs/NewWeaponView");
        newWeapon = GameObject.Instantiate(newWeapon);

        var newWeaponMediator = newWeapon.GetComponent<NewWeaponMediator>();

        app.layerSystem.addToUILayer(newWeapon.GetComponent<RectTransform>());

        this.AddMediator(newWeaponMediator);

		return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion(true);
		return base.DoStart();
    }

    public override IPromise DoStop()
    {
		return base.DoStop();
    }
}
