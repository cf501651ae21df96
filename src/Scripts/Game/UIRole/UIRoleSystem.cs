/*
 * Sets up the role preview. It registers a UIRoleData for the current user before the view's
 * UIRoleMediator, which reads that data as systemData in DoInit, and it places the view at (-2000,
 * 200, 0).
 */
using System;
using RSG;
using Object = UnityEngine.Object;

public class UIRoleSystem : BaseSystem
{
	public UIRoleMediator urm;
	public override IPromise DoInit()
	{
		AddSystemData(new UIRoleData(app.appData.userInfo));
		UnityEngine.GameObject view = Object.Instantiate(app.assetSystem.LoadGameObject("UIRole/Prefabs/UIRoleView"));
		view.transform.position = new UnityEngine.Vector3(-2000,200,0);
		urm = view.GetComponent<UIRoleMediator>();
		AddMediator(urm);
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
