/*
 * Drives the PvP battle HUD: kill count, remaining players, a low-health red overlay and the
 * current weapon's ammo readout. DoInit subscribes handlers to the player's attribute and weapon
 * components and to the map, DoStart calls the kill, remaining and weapon handlers once with null
 * to fill in the first values, and DoStop removes the subscriptions. When the weapon changes, the
 * "count-change" subscription moves from the old WeaponInfo to the new one, so only the held
 * weapon updates the ammo text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FightUIMediator : BaseMediator
{
	public RectTransform adapter;

	public GameObject RemainBg;
	public Text Remain;

	public GameObject killBg;
	public Text Kill;

	// 武器信息
	[SerializeField] private GameObject red;
	[SerializeField] private GameObject zidanDi;
	[SerializeField] private Text zidanCount;

	private readonly Color redColor = new Color(255f / 255f, 0, 0, 255f / 255f);
	private readonly Color whiteColor = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);

	private BattleData battleData;
	private AttributeComponent attributeComponent;
	private CurrentAttributeComponent currentAttributeComponent;

	public override RSG.IPromise DoInit()
	{
		ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
		ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
		this.battleData = (BattleData)stageData;
		this.attributeComponent = battleData.playerInfo.GetComponent<AttributeComponent>();
		this.currentAttributeComponent = battleData.playerInfo.GetComponent<CurrentAttributeComponent>();

		regist(currentAttributeComponent, "kill-count-change", OnKillCountChange);
		regist(battleData.mapInfo, "rebirth-change", OnRebirthChange);

		// 僵尸模式下没有剩余和击杀
		adapter.gameObject.SetActive(battleData.battleType == BattleType.PvP);

		// OnHpChange is not called in DoStart, so the red overlay keeps its scene state until the
		// first "hp-change" event.
		regist(currentAttributeComponent, "hp-change", OnHpChange);
		weaponComponent = battleData.playerInfo.GetComponent<WeaponComponent>();
		regist(weaponComponent, WeaponComponent.CURRNT_WEAPON_CHANGE, OnCurrentWeaponChange);

		regist(battleData, "state-change", OnGameStateChange);
		return base.DoInit();
	}

	private void OnGameStateChange(object[] obj)
	{
		if (battleData.state == GameState.GameOver)
		{
			if (battleData.IsPlayer(battleData.entityComponent.GetWinPlayer()))
			{
				// Only a win by the local player hides the ammo, remaining and kill widgets; on a
				// loss they stay up.
				setVisibleZidan(false);
				
				RemainBg.SetActive(false);
				Remain.gameObject.SetActive(false);


				killBg.SetActive(false);
				Kill.gameObject.SetActive(false);
			}
		}
	}

	public override RSG.IPromise DoStart()
    {
		OnKillCountChange(null);
		OnRebirthChange(null);
		OnCurrentWeaponChange(null);
		return base.DoStart();
	}

	public override RSG.IPromise DoStop()
    {
		unregist(currentAttributeComponent, "kill-count-change", OnKillCountChange);
		unregist(battleData.mapInfo, "rebirth-change", OnRebirthChange);
		unregist(currentAttributeComponent, "hp-change", OnHpChange);
		unregist(weaponComponent, WeaponComponent.CURRNT_WEAPON_CHANGE, OnCurrentWeaponChange);
		if (CurrentWeaponInfo != null)
		{
			unregist(CurrentWeaponInfo, "count-change", zidanCountChange);
		}

		return base.DoStop();
	}

	private void OnKillCountChange(object[] obj)
	{
		string txt = currentAttributeComponent.killCount.ToString();
		Kill.text = "击杀: " + string.Format("<color=#ffcd54>{0}</color>", txt);

		// DoStart passes null, so the initial fill shows the text silently and only real kill
		// events play the sound.
		if (obj != null)
		{
			app.audioSystem.PlaySound("kill");
		}
	}

	private void OnRebirthChange(object[] obj)
	{
        // Remaining is the enemies on the map plus 1 if the local player is alive: with 5 enemies
        // it shows 6 while alive and 5 once dead.
        int isAlive = battleData.playerInfo.GetComponent<RoleStatusComponent>().isDead ? 0 : 1;
		Remain.text = "剩余: " + string.Format("<color=#ffcd54>{0}</color>", (battleData.mapInfo.enemyCount + isAlive).ToString());
	}

	private void OnHpChange(object[] obj)
	{
		// The threshold is a percentage of max hp taken from game config entry 96: with maxHp 200
		// and a value of 30 the overlay shows below 60 hp, and never while the player is dead.
		red.SetActive(currentAttributeComponent.hp < attributeComponent.maxHp.value * app.configData.gameConfig[96].Value / 100f && currentAttributeComponent.IsAlive);
	}

	void OnCurrentWeaponChange(object[] obj)
	{
		// Detaches from the previous weapon so its ammo events stop overwriting the text.
		if (CurrentWeaponInfo != null)
		{
			unregist(CurrentWeaponInfo, "count-change", zidanCountChange);
		}

		CurrentWeaponInfo = weaponComponent.CurrentWeapon;
		regist(CurrentWeaponInfo, "count-change", zidanCountChange);

		// Refreshes at once so the readout matches the new weapon before its first count event.
		zidanCountChange(null);
	}

	void zidanCountChange(object[] obj)
	{
		// Ammo widgets are toggled only when gun status disagrees with the current visibility, so
		// a non-gun weapon hides them.
		if (zidanCount.gameObject.activeSelf != weaponComponent.isGun(CurrentWeaponInfo))
		{
			setVisibleZidan(weaponComponent.isGun(CurrentWeaponInfo));
		}

		// Shows the current count over the weapon's LimitBullet.
		zidanCount.text = string.Format("{0}/{1}", CurrentWeaponInfo.Count, CurrentWeaponInfo.itemInfo.config.LimitBullet);
		// Turns red below a percentage of InitBullet from config entry 95: with InitBullet 30 and
		// a value of 20, counts under 6 are red.
		zidanCount.color = CurrentWeaponInfo.Count < CurrentWeaponInfo.itemInfo.config.InitBullet * app.configData.gameConfig[95].Value / 100 ? redColor : whiteColor;
	}

	private void setVisibleZidan(bool isVisible)
	{
		zidanCount.gameObject.SetActive(isVisible);
		zidanDi.gameObject.SetActive(isVisible);
	}

	private WeaponComponent weaponComponent;
	private WeaponInfo CurrentWeaponInfo;
}
