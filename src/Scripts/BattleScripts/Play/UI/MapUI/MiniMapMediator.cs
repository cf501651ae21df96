/*
 * Builds the minimap for a battle. DoInit measures the map and creates markers for the players and
 * boxes already present. It then subscribes to additions so later arrivals get markers too. The
 * player uses the serialized self marker, while every other player and each box gets a clone of a
 * template under its parent. The map hides when the game ends with the player as the winner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class MiniMapMediator : BaseMediator
{
    [SerializeField] private GameObject MiniMap;
    [SerializeField] private MiniMapItemMediator self;
    [SerializeField] private MiniMapItemMediator enemy;
    [SerializeField] private MiniMapItemMediator box;

    [SerializeField] private Transform enemyParent;
    [SerializeField] private Transform boxParent;

    /// <summary>
    /// World distance that maps to the edge of the map.
    /// </summary>
    [SerializeField] private float MAP_R;
    private BattleData battleData;

    [NonSerialized] public float halfMapWidth;
    [NonSerialized] public float halfMapHight;

    /// <summary>
    /// For example, a 200-wide map gives halfMapWidth 100; with MAP_R 50 the scale is 2, so an
    /// entity 50 units away sits on the edge.
    /// </summary>
    public float scaleX => halfMapWidth / MAP_R;
    public float scaleY => halfMapHight / MAP_R;

    public override IPromise DoInit()
    {

        halfMapWidth = MiniMap.GetComponent<RectTransform>().sizeDelta.x / 2;
        halfMapHight = MiniMap.GetComponent<RectTransform>().sizeDelta.y / 2;

        MiniMap.SetActive(true);

        this.battleData = this.stageData as BattleData;

        // Existing entities are handled before subscribing, so later ones arrive only through the
        // events.
        for (int i = 0; i < this.battleData.entityComponent.players.Count; i++)
        {
            OnAddPlayer(new object[] { this.battleData.entityComponent.players[i] });

        }
        for (int i = 0; i < this.battleData.entityComponent.boxes.Count; i++)
        {
            OnAddBox(new object[] { this.battleData.entityComponent.boxes[i] });
        }

        this.regist(this.battleData.entityComponent, "add-player", this.OnAddPlayer);
        this.regist(this.battleData.entityComponent, "add-box", this.OnAddBox);
        this.regist(this.battleData, "state-change", this.OnGameStateChange);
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
    private void OnAddPlayer(object[] obj)
    {
        BattleEntity BiEntity_ = (obj[0] as BattleEntity);
        // The player's marker is the serialized one rather than a clone.
        if (this.battleData.playerInfo == obj[0])
        {
            self.setMapData(this);
            this.system.AddMediator(this.self);
            self.Entity = BiEntity_;

        }
        else
        {
            MiniMapItemMediator minimapUI = UnityEngine.Object.Instantiate(this.enemy.gameObject, enemyParent).GetComponent<MiniMapItemMediator>();
            // Map data is set and the marker registered before Entity is assigned, since the
            // Entity setter reads the map for visibility.
            minimapUI.setMapData(this);
            this.system.AddMediator(minimapUI);
            minimapUI.Entity = BiEntity_;
        }
    }
    private void OnAddBox(object[] obj)
    {
        BaseEntity entity = obj[0] as BaseEntity;
        MiniMapItemMediator minimapUI = UnityEngine.Object.Instantiate(this.box.gameObject, boxParent).GetComponent<MiniMapItemMediator>();
        minimapUI.setMapData(this);
        this.system.AddMediator(minimapUI);
        minimapUI.Entity = entity;
    }
    private void OnGameStateChange(object[] obj)
    {
        if (battleData.state == GameState.GameOver)
        {
            BaseEntity winPlayer = battleData.entityComponent.GetWinPlayer();

            if (battleData.IsPlayer(winPlayer))
            {
                MiniMap.SetActive(false);
            }
        }
    }
}
