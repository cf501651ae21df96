/*
 * Runs one alert panel that air-drop and safe-zone events share, so whichever event fired last
 * sets the icon and text. The countdown handlers show the panel while their time is positive and
 * hide it at zero or below, cutting the seconds down with an int cast. DoInit starts with the
 * panel hidden and subscribes to the safe-area entity, the map info and the battle state. When the
 * local player wins, the panel is hidden and the safe-area and map subscriptions are dropped; the
 * state-change subscription stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapAlertMediator : BaseMediator
{
    private BattleData battleData;
    public GameObject AlertBack;
    public Image AlertType;
    public Text AlertTxt;

    public override RSG.IPromise DoInit()
    {
        this.battleData = (BattleData)stageData;

        // Starts empty and hidden until the first event arrives.
        this.AlertTxt.text = "";
        this.AlertType.gameObject.SetActive(false);
        this.AlertBack.gameObject.SetActive(false);

        regist(battleData.entityComponent.safeAreaEntity, "safe-area-start", OnStartTimeChange);
        regist(battleData.entityComponent.safeAreaEntity, "radius-change", OnRadiusChange);

        regist(battleData.mapInfo, "air-drop-wait-change", OnAirDropTime);
        regist(battleData.mapInfo, "air-drop-change", OnAirDropChange);


        regist(battleData.mapInfo, "Start-Air-Drop", OnStartAirDrop);

        regist(battleData, "state-change", OnGameStateChange);

        return base.DoInit(); ;
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    private void OnAirDropTime(object[] args)
    {
        // The int cast drops the fraction: a wait of 12.7 shows 12.
        if (battleData.mapInfo.airDropWaitTime > 0)
        {
            AlertBack.SetActive(true);
            AlertType.gameObject.SetActive(true);
            AlertType.sprite = app.assetSystem.LoadBattleSpriteAsset("kongtou_tu");
            AlertTxt.text = "<size=20><color=#ffffff>空投倒计时</color></size>" + "\n" + "<size=36><color=#26f2ff>" + ((int)battleData.mapInfo.airDropWaitTime).ToString() + "</color></size>";
        }
        else
        {
            // The panel is shared, so hiding here also hides any safe-zone alert that was showing.
            AlertBack.SetActive(false);
            AlertType.gameObject.SetActive(false);
            AlertTxt.text = "";
        }
    }

    private void OnAirDropChange(object[] args)
    {
        // A positive airDropTime shows a fixed in-progress message rather than a number.
        if (battleData.mapInfo.airDropTime > 0)
        {
            AlertBack.SetActive(true);
            AlertType.gameObject.SetActive(true);
            AlertType.sprite = app.assetSystem.LoadBattleSpriteAsset("kongtou_tu");
            AlertTxt.text = "<size=22><color=#ffe826>空投</color></size>" + "\n" + "<size=22><color=#ffe826>正在进行</color></size>";
        }
        else
        {
            AlertBack.SetActive(false);
            AlertType.gameObject.SetActive(false);
            AlertTxt.text = "";
        }
    }

    private void OnStartTimeChange(object[] args)
    {
        // Same layout as the air-drop countdown, with its own icon and number color.
        if (battleData.entityComponent.safeAreaEntity.safeAreaStartTime > 0)
        {
            AlertBack.SetActive(true);
            AlertType.gameObject.SetActive(true);
            AlertType.sprite = app.assetSystem.LoadBattleSpriteAsset("anquanqu_tu");
            AlertTxt.text = "<size=20><color=#ffe826>缩圈倒计时</color></size>" + "\n" + "<size=36><color=#ffb826>" + ((int)battleData.entityComponent.safeAreaEntity.safeAreaStartTime).ToString() + "</color></size>";
        }
        else
        {
            AlertBack.SetActive(false);
            AlertType.gameObject.SetActive(false);
            AlertTxt.text = "";
        }
    }

    private void OnRadiusChange(object[] args)
    {
        // No condition: every radius change shows the shrinking message over any countdown, and it
        // stays until another handler hides the panel.
        AlertBack.SetActive(true);
        AlertType.gameObject.SetActive(true);
        AlertType.sprite = app.assetSystem.LoadBattleSpriteAsset("anquanqu_tu");
        AlertTxt.text = "<size=22><color=#ffe826>安全区</color></size>" + "\n" + "<size=22><color=#ffe826>正在收缩</color></size>";
    }

    private void OnStartAirDrop(object[] obj)
    {
        // Plays a sound only; the panel is left to the other air-drop handlers.
        app.audioSystem.PlaySound("StartAirDrop");
    }

    private void OnGameStateChange(object[] obj)
    {
        if (battleData.state == GameState.GameOver)
        {
            // Only a local-player win hides the panel; after a loss the alerts keep updating.
            if (battleData.IsPlayer(battleData.entityComponent.GetWinPlayer()))
            {
                AlertBack.SetActive(false);
                AlertType.gameObject.SetActive(false);
                AlertTxt.gameObject.SetActive(false);
                // Dropping these keeps later ticks from showing the panel again after it was
                // hidden.
                unregist(battleData.entityComponent.safeAreaEntity, "safe-area-start", OnStartTimeChange);
                unregist(battleData.entityComponent.safeAreaEntity, "radius-change", OnRadiusChange);
                unregist(battleData.mapInfo, "air-drop-wait-change", OnAirDropTime);
                unregist(battleData.mapInfo, "air-drop-change", OnAirDropChange);
                unregist(battleData.mapInfo, "Start-Air-Drop", OnStartAirDrop);
            }
        }
    }
}
