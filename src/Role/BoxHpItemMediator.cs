/*
 * Shows a health slider above one box. Assigning boxEntity hooks the box's position and hp events,
 * moves the bar with the box and fills the slider from current hp and max hp. The bar hides when
 * the box raises start-drop and reappears on drop-complete. DoStop clears the box and hides the
 * object so the pool can hand it out again.
 */
using UnityEngine;
using RSG;
using UnityEngine.UI;

public class BoxHpItemMediator : WorldElement
{
    public Slider hp;
    BattleData battleData;
    private MoveComponent moveComponent;
    private AttributeComponent attributeComponent;
    private CurrentAttributeComponent currentAttributeComponent;
    BoxEntity _boxEntity;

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
        _boxEntity = null;
        gameObject.SetActive(false);
        owner = null;
        return base.DoStop();
    }

    public BoxEntity boxEntity
    {
        get
        {
            return _boxEntity;
        }
        set
        {
            // Removes the handlers from the previously assigned box before switching. The rest of
            // the setter reads components from the new value, so it expects a non-null box.
            if (boxEntity != null)
            {
                unregist(moveComponent, "pos-change", OnPosChange);
                unregist(currentAttributeComponent, "hp-change", OnHpCgange);
                unregist(boxEntity, "start-drop", hidHp);
                unregist(boxEntity, "drop-complete", showHp);

            }
            _boxEntity = value;
            moveComponent = boxEntity.GetComponent<MoveComponent>();
            attributeComponent = boxEntity.GetComponent<AttributeComponent>();
            currentAttributeComponent = boxEntity.GetComponent<CurrentAttributeComponent>();
            regist(moveComponent, "pos-change", OnPosChange);
            regist(currentAttributeComponent, "hp-change", OnHpCgange);
            gameObject.SetActive(true);
            owner = moveComponent;

            regist(boxEntity, "start-drop", hidHp);
            regist(boxEntity, "drop-complete", showHp);
            // Pushes position and hp once, so a reused bar does not keep showing the previous
            // box's values.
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
        hp.value = currentAttributeComponent.hp/attributeComponent.maxHp.value;

    }

    void hidHp(object[] obj)
    {
        gameObject.SetActive(false);
    }
    void showHp(object[] obj)
    {
        gameObject.SetActive(true);
    }
    #endregion
}
