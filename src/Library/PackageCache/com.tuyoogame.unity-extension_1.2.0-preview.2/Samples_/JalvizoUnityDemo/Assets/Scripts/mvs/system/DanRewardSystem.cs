/*
 * Opens the dan reward screen. DoInit instantiates the DanRewardUI prefab, adds it to the UI layer
 * and registers its DanRewardMediator; DoStart calls ShowScreenInsertion(false).
 */
using UnityEngine;
using RSG;

public class DanRewardSystem : BaseSystem
{
	public override IPromise DoInit ()
	{
		var fubInstance = GameObject.Instantiate(app.assetSystem.LoadGameObject("DanReward/Prefabs/DanRewardUI")) as GameObject;

		app.layerSystem.addToUILayer(fubInstance.GetComponent<RectTransform>());
		AddMediator(fubInstance.GetComponent<DanRewardMediator>());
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
