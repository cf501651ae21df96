/*
 * Opens the merge-up popup for one slot. It stores the slot as system data, instantiates a fresh
 * copy of the MergeUpView prefab, puts it on the UI layer and registers its MergeUpMediator.
 * Starting the system calls ShowScreenInsertion with false before the base start.
 */
using UnityEngine;
using SYVITRA;
using UnityEngine.UI;

using DG.Tweening;
using RSG;

public class MergeUpSystem : BaseSystem
{
    private SlotInfo slotInfo;

    public MergeUpSystem(SlotInfo _slotInfo){
        slotInfo = _slotInfo;
    }

    public override IPromise DoInit()
    {
		AddSystemData(slotInfo);

		GameObject newWeapon = app.assetSystem.LoadGameObject("Merge/Prefabs/MergeUpView");
        newWeapon = GameObject.Instantiate(newWeapon);

        var newWeaponMediator = newWeapon.GetComponent<MergeUpMediator>();

        app.layerSystem.addToUILayer(newWeapon.GetComponent<RectTransform>());

        this.AddMediator(newWeaponMediator);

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
