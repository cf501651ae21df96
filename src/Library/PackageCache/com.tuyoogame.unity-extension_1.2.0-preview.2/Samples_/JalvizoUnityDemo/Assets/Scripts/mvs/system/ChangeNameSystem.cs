/*
 * Opens the name change popup. DoInit instantiates the ChangeName prefab, adds it to the UI layer
 * and registers its ChangeNameMediator; DoStart calls ShowScreenInsertion(false).
 */
using UnityEngine;
using RSG;

public class ChangeNameSystem : BaseSystem
{
	public override IPromise DoInit ()
	{
		var fubInstance = GameObject.Instantiate(app.assetSystem.LoadGameObject("ChangeName/Prefabs/ChangeName")) as GameObject;

		app.layerSystem.addToUILayer(fubInstance.GetComponent<RectTransform>());
		AddMediator(fubInstance.GetComponent<ChangeNameMediator>());
		return base.DoInit ();
	}
	public override IPromise DoStart ()
	{
		app.adSystem.ShowScreenInsertion(false);
		return base.DoStart ();
	}

	public override IPromise DoStop()
	{
		return base.DoStop ();
	}
}
