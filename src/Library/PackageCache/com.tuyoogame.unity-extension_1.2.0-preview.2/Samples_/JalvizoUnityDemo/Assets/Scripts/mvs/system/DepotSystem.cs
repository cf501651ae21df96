/*
 * Opens the depot screen. DoInit instantiates the Depot prefab, adds it to the UI layer and
 * registers its DepotMediator; DoStart calls ShowScreenInsertion(false).
 */
using UnityEngine;
using RSG;

public class DepotSystem : BaseSystem
{
	public override IPromise DoInit ()
	{
		var fubInstance = GameObject.Instantiate(app.assetSystem.LoadGameObject("Depot/Prefabs/Depot")) as GameObject;
			
		app.layerSystem.addToUILayer(fubInstance.GetComponent<RectTransform>());
		AddMediator(fubInstance.GetComponent<DepotMediator>());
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
