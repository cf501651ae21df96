/*
 * Text block over one battle entity, showing its nick, its level, its current and max hp rounded
 * to whole numbers, and a dan icon. Assigning roleEntity unregisters the previous entity's
 * handlers, subscribes to the new entity's position, hp and level changes, and fills every field
 * at once. The dan icon and name are set only on assignment, because no event here updates them.
 * DoStop clears the entity and hides the object.
 */
using UnityEngine;
using RSG;
using UnityEngine.UI;

/// <summary>
/// 血条文本
/// </summary>
public class HpTextItemMediator : WorldElement
{
    public Text Name;
    public Text Level;
    public Text Hp;
    [SerializeField]
    Image dan;
    BattleData battleData;
    private MoveComponent moveComponent;
    private AttributeComponent attributeComponent;
    private CurrentAttributeComponent currentAttributeComponent;
    BattleEntity _roleEntity;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        _roleEntity = null;
        gameObject.SetActive(false);
        owner = null;
        return base.DoStop();
    }

    public BattleEntity roleEntity
    {
        get
        {
            return _roleEntity;
        }
        set
        {
            if (_roleEntity!= null)
            {
                unregist(moveComponent, "pos-change", OnPosChange);
                unregist(currentAttributeComponent, "hp-change", OnHpCgange);
                unregist(currentAttributeComponent, "level-change", OnLevelChange);
            }
            _roleEntity = value;
            moveComponent = _roleEntity.GetComponent<MoveComponent>();
            attributeComponent = roleEntity.GetComponent<AttributeComponent>();
            currentAttributeComponent = roleEntity.GetComponent<CurrentAttributeComponent>();
            regist(moveComponent, "pos-change", OnPosChange);
            regist(currentAttributeComponent, "hp-change", OnHpCgange);
            regist(currentAttributeComponent, "level-change", OnLevelChange);
            gameObject.SetActive(true);
            owner = moveComponent;
            OnPosChange(null);
            OnHpCgange(null);
            OnLevelChange(null);
            OnDanChange(null);
            Name.text = roleEntity.nick;
        }
    }
    #region private

    void OnPosChange(object[] args)
    {
        transform.position = moveComponent.pos;
    }

    void OnHpCgange(object[] args)
    {
        // Both values are rounded; for example, hp 57.6 with max 120 shows 58/120.
        Hp.text = Mathf.Round(currentAttributeComponent.hp) + "/" + Mathf.Round( attributeComponent.maxHpValue);
    }

    void OnLevelChange(object[] args)
    {
        Level.text = "LV:"+ currentAttributeComponent.level.ToString();
    }
    void OnDanChange(object[] args)
    {
        // The entity's Dan value selects an entry in danConfigs, whose Icon names the sprite asset
        // to load.
        dan.overrideSprite = app.assetSystem.LoadBattleDanIconAsset(app.configData.danConfigs[currentAttributeComponent.Dan].Icon);
    }
    #endregion
}
