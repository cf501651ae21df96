/*
 * Opens the diamond purchase popup. DoInit instantiates the BuyDiamond prefab, puts it on the UI
 * layer and registers its BuyDiamondMediator; DoStart calls ShowScreenInsertion(false).
 */
using UnityEngine;
using RSG;

public class BuyDiamondSystem : BaseSystem
{
	public override IPromise DoInit ()
	{
		var fubInstance = GameObject.Instantiate(app.assetSystem.LoadGameObject("BuyDiamond/Prefabs/BuyDiamond")) as GameObject;
			
		app.layerSystem.addToUILayer(fubInstance.GetComponent<RectTransform>());
		AddMediator(fubInstance.GetComponent<BuyDiamondMediator>());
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
