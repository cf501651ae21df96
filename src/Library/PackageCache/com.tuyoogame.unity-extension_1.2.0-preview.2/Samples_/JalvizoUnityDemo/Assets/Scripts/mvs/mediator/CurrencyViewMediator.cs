/*
 * Shows the user's coin and diamond totals and opens the buy popups. DoInit subscribes to the user
 * info change events, and DoStart calls both handlers with null to draw the starting values. The
 * plus buttons add a BuyCoinSystem or BuyDiamondSystem to the stage.
 */
using UnityEngine;
using RSG;
using DG.Tweening;
using System.Numerics;

public class CurrencyViewMediator : BaseMediator
{
	[SerializeField]
	private UnityEngine.UI.Button addCoin;
	[SerializeField]
	private UnityEngine.UI.Button addDiamond;
	[SerializeField]
	private UnityEngine.UI.Text coinTxt;
	[SerializeField]
	private UnityEngine.UI.Text diamondTxt;
	public override IPromise DoInit()
	{
		app.touchSystem.Regist (addCoin, addCoinClick);
		app.touchSystem.Regist (addDiamond, addDiamondClick);
		regist (app.appData.userInfo, UserInfo.COIND_CHANGE, OnCoinChange);
		regist (app.appData.userInfo, "diamond-change", OnDiamondChange);
		return base.DoInit ();
	}
	public override IPromise DoStart ()
	{
		OnCoinChange (null);
		OnDiamondChange (null);
		return base.DoStart ();
	}

	public override IPromise DoStop()
	{
		return base.DoStop ();
	}

	private void OnCoinChange(object[] args)
	{
		// Coins are formatted through BigNumUtils with argument 2, while diamonds use plain
		// ToString.
		coinTxt.text = BigNumUtils.ToString(app.appData.userInfo.coin,2);
	}
	private void OnDiamondChange(object[] args)
	{
		diamondTxt.text = app.appData.userInfo.diamonds.ToString();
	}
	public void addCoinClick()
	{
		var stage = this.stage;

		stage.AddSystem(new BuyCoinSystem());
	}
	public void addDiamondClick()
	{
		var stage = this.stage;

		stage.AddSystem(new BuyDiamondSystem());
	}
}
