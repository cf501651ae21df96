/*
 * Shows a screen pointer for one tracked entity. The entity setter chooses which icon and arrow to
 * show for a BattleEntity, SafeAreaEntity or BoxEntity. Update then places the item near the
 * player each frame and turns the active arrow toward the target. Visibility goes through the
 * Transparent object and depends on distance, teammate status and whether the target is alive. The
 * setter and Update both read battleData, which only DoInit assigns, so DoInit has to come first.
 * "mvp-change" events choose again between the MVP icon and the enemy icon.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏战斗信息界面中介者类
/// </summary>
public class ArrowItemMediator : BaseMediator
{
    /// <summary>
    /// Root object that is switched on and off to show or hide the whole pointer.
    /// </summary>
    public GameObject Transparent;

    public GameObject EnemyIcon;
    public RectTransform EnemyArrow;
    public GameObject BoxIcon;
    public RectTransform boxArrow;
    public GameObject MVPIcon;

    public GameObject SafeAreaIcon;
    public RectTransform safeAreaArrow;

    /// <summary>
    /// CalcRotation moves this transform each frame to place the pointer.
    /// </summary>
    RectTransform rectTransform;

    BattleData battleData;
    Camera mainCamera;
    /// <summary>
    /// Cached by the entity setter. CalcRotation reads the target's position from it, and Update
    /// uses it together with attributeComponent as a liveness check.
    /// </summary>
    MoveComponent moveComponent;
    CurrentAttributeComponent attributeComponent;
    BaseEntity _entity;

    public override RSG.IPromise DoInit()
    {
        rectTransform = this.gameObject.GetComponent<RectTransform>();
        battleData = this.stageData as BattleData;
        regist(battleData.entityComponent, "mvp-change", MVPChange);

        mainCamera = Camera.main;
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    void MVPChange(object[] obj)
    {
        if (battleData.battleType == BattleType.Boss)
        {
            MVPIcon.SetActive(false);
            EnemyIcon.SetActive(true);
        }
        else
        {
            MVPIcon.SetActive(battleData.entityComponent.IsMVP(_entity as BattleEntity));
            EnemyIcon.SetActive(battleData.entityComponent.IsNotMVP(_entity as BattleEntity));
        }
    }


    void Update()
    {

        //如果小于1个人就不更新了
        if (battleData.entityComponent.distances.Count <= 0)
        {
            // Nothing is updated while the distance list is empty.
            return;
        }

        //如果是安全区
        if (entity is SafeAreaEntity)
        {
            // The safe-area arrow is turned before the distance check, so it keeps turning while
            // hidden.
            var calcRotation = CalcRotation();
            if (safeAreaArrow.gameObject.activeSelf)
                safeAreaArrow.eulerAngles = new Vector3(
                    calcRotation.eulerAngles.x,
                    0,
                    calcRotation.eulerAngles.z - 90
                );

            //计算距离并隐藏
            var distance = (entity.GetComponent<MoveComponent>().pos - battleData.playerInfo.GetComponent<MoveComponent>().pos).sqrMagnitude;
            // The distance above is squared (sqrMagnitude), and isHideSafeAreaArrow compares it
            // with 30*30.
            if (isHideSafeAreaArrow(distance))
            {
                Transparent.SetActive(false);
            }
            else
            {
                Transparent.SetActive(true);
            }
        }
        else
        {
            //如果目标还活着
            if (attributeComponent != null && attributeComponent.IsAlive
                && moveComponent != null)
            {
                var distance = battleData.entityComponent.GetDistance(battleData.playerInfo, entity);

                // Teammates, and targets outside the visible range, are hidden. The arrow update
                // is then skipped for this frame.
                if (CampComponent.IsTeammate(entity, battleData.playerInfo) || isHide(distance))
                {
                    Transparent.SetActive(false);
                    return;
                }
                else
                {
                    Transparent.SetActive(true);
                }

                var calcRotation = CalcRotation();

                // Only the arrow that the entity setter turned on is rotated: EnemyArrow for a
                // BattleEntity, boxArrow for a BoxEntity. Y is set to zero, and z is offset by -90
                // from the angle that CalcRotation measures against the up axis.
                if (EnemyArrow.gameObject.activeSelf)
                    EnemyArrow.eulerAngles = new Vector3(
                        calcRotation.eulerAngles.x, 
                        0,
                        calcRotation.eulerAngles.z - 90
                    );
                if (boxArrow.gameObject.activeSelf)
                    boxArrow.eulerAngles = new Vector3(
                        calcRotation.eulerAngles.x, 
                        0,
                        calcRotation.eulerAngles.z - 90
                    );


            }
            else
            {
                // A dead target, or one without the needed components, hides the pointer.
                Transparent.SetActive(false);
            }

        }

    }

    /// <summary>
    /// Takes the point 5 world units from the player toward the target. It projects both that point
    /// and the player to the screen, then to the local space of this item's grandparent
    /// RectTransform. The item is placed along that direction at most 350 units from the player's
    /// point, and the rotation from up to the same direction is returned. Example: projected points
    /// 500 apart put the item 350 out; points 200 apart put it at 200.
    /// </summary>
    Quaternion CalcRotation()
    {
        var targetCal = (
            (moveComponent.pos - battleData.playerInfo.GetComponent<MoveComponent>().pos).normalized * 5
            + battleData.playerInfo.GetComponent<MoveComponent>().pos
        );
        Vector3 wpos = mainCamera.WorldToScreenPoint(targetCal);

        Vector3 meNowScreenPoint = mainCamera.WorldToScreenPoint(battleData.playerInfo.GetComponent<MoveComponent>().pos);
        Vector2 pos;
        Vector2 tarPVec2;
        Vector2 nowPVec2;
        // A null camera is what RectTransformUtility takes for a Screen Space Overlay canvas.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.rectTransform.parent.parent.GetComponent<RectTransform>(), wpos, null, out pos);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.rectTransform.parent.parent.GetComponent<RectTransform>(), meNowScreenPoint, null, out nowPVec2);

        float distance = Vector2.Distance(nowPVec2, pos);
        if (distance > 350)
        {
            distance = 350;
        }
        tarPVec2 = nowPVec2 + ((pos - nowPVec2).normalized * distance);

        rectTransform.localPosition = new Vector3(tarPVec2.x, tarPVec2.y);
        Quaternion r1 = Quaternion.identity;
        // tarPVec2 - nowPVec2 points the same way as pos - nowPVec2, so the rotation follows the
        // target direction.
        r1.SetFromToRotation(Vector3.up, tarPVec2 - nowPVec2);
        return r1;
    }

    /// <summary>
    /// The usual rule shows the pointer only for distances from 80 to 200. For example, 150 shows
    /// and 250 hides. A BattleEntity in a Boss battle has no upper limit.
    /// </summary>
    bool isHide(float distance)
    {
        if (!(battleData.battleType == BattleType.Boss && _entity is BattleEntity))
        {
            return distance < 80 || distance > 200;
        }
        else
        {
            return distance < 80;
        }
    }

    bool isHideSafeAreaArrow(float distance)
    {
        // Compares a squared distance, so this hides the pointer within 30 units.
        return distance < 30 * 30;
    }

    #region 数据赋值

    public BaseEntity entity
    {
        get { return _entity; }
        // value is dereferenced at once, so null throws. Each branch sets the full set of icons
        // and arrows for its entity kind. For a BattleEntity, MVPChange then chooses between the
        // MVP and enemy icons.
        set
        {
            _entity = value;
            attributeComponent = value.GetComponent<CurrentAttributeComponent>();
            moveComponent = value.GetComponent<MoveComponent>();
            if (value is BattleEntity)
            {
                MVPChange(null);
                BoxIcon.SetActive(false);
                boxArrow.gameObject.SetActive(false);
                SafeAreaIcon.SetActive(false);
                safeAreaArrow.gameObject.SetActive(false);
                EnemyArrow.gameObject.SetActive(true);

                // The boss entity gets a different enemy sprite.
                if (battleData.bossInfo == _entity)
                {
                    EnemyIcon.GetComponent<Image>().overrideSprite =
                    app.assetSystem.LoadBattleSpriteAsset("BOSSzhishi");
                }
            }
            else if (value is SafeAreaEntity)
            {
                MVPIcon.SetActive(false);
                EnemyIcon.SetActive(false);
                EnemyArrow.gameObject.SetActive(false);
                BoxIcon.SetActive(false);
                boxArrow.gameObject.SetActive(false);
                SafeAreaIcon.SetActive(true);
                safeAreaArrow.gameObject.SetActive(true);
            }
            else if (value is BoxEntity)
            {
                MVPIcon.SetActive(false);
                EnemyIcon.SetActive(false);
                EnemyArrow.gameObject.SetActive(false);
                SafeAreaIcon.SetActive(false);
                safeAreaArrow.gameObject.SetActive(false);
                BoxIcon.SetActive(true);
                boxArrow.gameObject.SetActive(true);
            }
        }
    }

    #endregion

}
