/*
 * Places one minimap marker for an entity, relative to the player. Setting Entity subscribes to
 * the entity's position and health. Markers for other entities also follow the player's position,
 * since their offset changes when either side moves. The player's own marker follows its facing
 * instead. setMapData must come before Entity, because the visibility check reads the map's size.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;


public class MiniMapItemMediator : BaseMediator
{
    private MoveComponent moveComponent;
    private CurrentAttributeComponent currentAttributeComponent;
    private BaseEntity entity;

    private MoveComponent playerMoveComponent;
    private RectTransform rectTransform;

    private MiniMapMediator miniMap;
    private float x;
    private float y;

    private Vector3 pos;

    public void setMapData(MiniMapMediator miniMap)
    {
        this.miniMap = miniMap;
    }

    public override IPromise DoInit()
    {
        rectTransform = GetComponent<RectTransform>();
        BattleData battleData = this.stageData as BattleData;
        playerMoveComponent = battleData.playerInfo.GetComponent<MoveComponent>();
        return base.DoInit();
    }

    public BaseEntity Entity
    {
        // Assigning the same entity is ignored; assigning null clears the components and hides the
        // marker.
        get => this.entity;
        set
        {
            if (this.entity == value)
                return;

            if (this.moveComponent != null)
            {
                // Must run while moveComponent still points at the old entity, since it decides
                // which player event to drop.
                this.unregistData();
            }

            this.entity = value;
            if (value != null)
            {
                this.registData();
            }
            else
            {
                this.moveComponent = null;
                this.currentAttributeComponent = null;
            }
            this.OnIsDeadChange(null);
            if (this.moveComponent != null)
                this.OnPosChange(null);
        }
    }

    private void unregistData()
    {
        this.unregist(this.moveComponent, "pos-change", this.OnPosChange);
        this.unregist(this.currentAttributeComponent, "hp-change", this.OnIsDeadChange);
        if (this.moveComponent == this.playerMoveComponent)
        {
            this.unregist(this.playerMoveComponent, "direction-change", this.OnDirectionChange);
        }
        else
        {
            this.unregist(this.playerMoveComponent, "pos-change", this.OnPosChange);
        }
    }

    private void registData()
    {
        this.moveComponent = this.entity.GetComponent<MoveComponent>();
        this.regist(this.moveComponent, "pos-change", this.OnPosChange);
        this.currentAttributeComponent = this.entity.GetComponent<CurrentAttributeComponent>();
        this.regist(this.currentAttributeComponent, "hp-change", this.OnIsDeadChange);
        // The player's own marker always has a zero offset, so it rotates with the facing instead
        // of tracking the player's position.
        if (this.moveComponent == this.playerMoveComponent)
        {
            this.regist(this.playerMoveComponent, "direction-change", this.OnDirectionChange);
        }
        else
        {
            this.regist(this.playerMoveComponent, "pos-change", this.OnPosChange);
        }
    }

    private void OnIsDeadChange(object[] obj)
    {
        SetActive();
    }

    void SetActive()
    {
        // The marker is shown only for a living entity whose offset fits inside the map's half
        // width and half height.
        this.gameObject.SetActive(currentAttributeComponent != null && this.currentAttributeComponent.IsAlive && Mathf.Abs(x) <= miniMap.halfMapWidth && Mathf.Abs(y) <= miniMap.halfMapHight);
    }

    private void OnPosChange(object[] obj)
    {
        // World x and z map to marker x and y. An entity at x 30, with the player at x 10 and
        // scaleX 2, lands at 40.
        x = (this.moveComponent.pos.x - this.playerMoveComponent.pos.x) * miniMap.scaleX;
        y = (this.moveComponent.pos.z - this.playerMoveComponent.pos.z) * miniMap.scaleY;
        rectTransform.anchoredPosition = new Vector2(x, y);
        SetActive();
    }

    void OnDirectionChange(object[] obj)
    {
        // Only z is set, which turns the marker in the UI plane; a forward of (1, 0, 0) gives -90
        // degrees.
        pos.z = -Mathf.Atan2(this.moveComponent.forward.x, moveComponent.forward.z) * Mathf.Rad2Deg;
        rectTransform.localEulerAngles = pos;
    }
}
