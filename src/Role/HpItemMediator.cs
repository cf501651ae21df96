/*
 * Health bar over one battle entity. It shows a Blue image for the local player's entity and a Red
 * one for every other entity, fills the active image from current hp and max hp, and moves with
 * the entity's MoveComponent. It also shows an MVP icon when the entity component reports the
 * bound entity as MVP, refreshed on mvp-change. Assigning roleEntity rebinds the events to a new
 * entity, and DoStop clears the entity and hides the object for reuse.
 */
using UnityEngine;
using RSG;
using UnityEngine.UI;

public class HpItemMediator : WorldElement
{
    public Image Red;
    public Image Blue;
    public GameObject MVPIcon; 
    BattleData battleData;
    private MoveComponent moveComponent;
    private AttributeComponent attributeComponent;
    private CurrentAttributeComponent currentAttributeComponent;
    BattleEntity _roleEntity;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        regist(battleData.entityComponent, "mvp-change",MVPChange);
        // Called once here with no event so the icon reflects the current state, using whatever
        // entity is bound at that moment.
        MVPChange(null);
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
            if (roleEntity != null)
            {
                unregist(moveComponent, "pos-change", OnPosChange);
                unregist(currentAttributeComponent, "hp-change", OnHpCgange);
            }
            _roleEntity = value;
            moveComponent = roleEntity.GetComponent<MoveComponent>();
            attributeComponent = roleEntity.GetComponent<AttributeComponent>();
            currentAttributeComponent = roleEntity.GetComponent<CurrentAttributeComponent>();
            regist(moveComponent, "pos-change",OnPosChange);
            regist(currentAttributeComponent, "hp-change", OnHpCgange);

            // Exactly one of the two images is active, chosen by comparing the entity with
            // battleData.playerInfo. OnHpCgange fills only the active one.
            Red.gameObject.SetActive(roleEntity!=battleData.playerInfo);
            Blue.gameObject.SetActive(roleEntity == battleData.playerInfo);

            gameObject.SetActive(true);
            owner = moveComponent;
            // Pushes position and hp once, so a reused bar does not keep the previous entity's
            // values.
            OnPosChange(null);
            OnHpCgange(null);
        }
    }
    #region private

    void OnPosChange(object[] args)
    {
        transform.position = moveComponent.pos;
    }

    void OnHpCgange(object[] args)
    {
        if (Red.gameObject.activeSelf)
        {
            Red.fillAmount = currentAttributeComponent.hp / attributeComponent.maxHpValue;
        }
        if (Blue.gameObject.activeSelf)
        {
            Blue.fillAmount = currentAttributeComponent.hp / attributeComponent.maxHpValue;
        }
    }

    private void MVPChange(object[] obj)
    {
        MVPIcon.SetActive(battleData.entityComponent.IsMVP(_roleEntity));
    }

    #endregion
}
