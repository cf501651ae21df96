/*
 * Takes the RewardData in its constructor and registers it as system data in DoInit before adding
 * the mediator, so RewardMediator can read it during its own init. It places the RewardUI prefab
 * on the top layer.
 */
using RSG;
using UnityEngine;

public class RewardSystem : BaseSystem
{
	private RewardData rewardData;

	public RewardSystem(RewardData _rewardData)
	{
		rewardData = _rewardData;
	}

	public override IPromise DoInit()
	{
		AddSystemData(rewardData);
		
		GameObject go = GameObject.Instantiate(app.assetSystem.LoadGameObject("Reward/Prefabs/RewardUI"));
        app.layerSystem.addToTopLayer(go.GetComponent<RectTransform>());
		AddMediator(go.GetComponent<RewardMediator>());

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
