/*
 * Shows floating combat numbers. DamageSystem adds the DamageMediator found on WorldCanvas. Each
 * DamageItemMediator, taken from DamageTextPool, attaches to a target role, picks its font and
 * text by damage type, and drifts away from the role's position. After one second it hides itself,
 * clears its role and returns to the pool.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DamageSystem : BaseSystem, UpdateAble {
    private BattleData _battleData;
    public override RSG.IPromise DoInit()
    {
        _battleData = stageData as BattleData;
        var damageMediator = GameObject.Find("WorldCanvas").GetComponent<DamageMediator>();
        AddMediator(damageMediator); 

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

    public void frameUpdate(float delta)
    {
    }

    public void secondUpdate()
    {
    }
}




public class DamageItemMediator : WorldElement
{
    /// <summary>
    /// Drift velocity per second: y is 5, and x is randomized on each show.
    /// </summary>
    private Vector3 moveVector = Vector3.zero;
    private Vector3 posOffet = Vector3.zero;
    /// <summary>
    /// The timer starts at this value and the text is released once it has dropped by one, so each
    /// number lives about one second.
    /// </summary>
    private const float DISAPPEAR_TIMER_MAX = 2f;
    private float disappearTimer;

    public Font[] fonts;
    public Text Damage;

    private BattleData battleData;

    private MoveComponent moveComponent;
    private DamageComponent damageComponent;
    private BattleEntity _roleEntity;

    public override RSG.IPromise DoInit() {
        battleData = stageData as BattleData;
        moveVector.x = 1;
        moveVector.y = 5;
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

    public BattleEntity roleEntity {
        get {
            return _roleEntity;
        }
    }

    public void OnShowDamage(BattleEntity roleEntity, float damage, DamageType damageType){
        // Exceptions while binding are caught and ignored, so a failed show does not reach the
        // caller.
        try
        {
            gameObject.SetActive(true);
            _roleEntity = roleEntity;
            moveComponent = roleEntity.GetComponent<MoveComponent>();
            damageComponent = roleEntity.GetComponent<DamageComponent>();
            owner = moveComponent;
            // By default the text is the value truncated to an integer, e.g. 12.7 shows as 12;
            // some cases below replace it.
            Damage.text = ((int)damage).ToString();
            // Each number gets its own horizontal drift in -0.5..0.5.
            moveVector.x = Utils.CountRoundRandom(-0.5f, 0.5f);

            // The fonts array needs at least three entries: index 0 for ordinary numbers, 1 for
            // critical hits, and 2 for healing and life steal. Types not listed keep whatever font
            // was set before.
            switch (damageType)
            {
                case DamageType.CURE:
                    Damage.font = fonts[2];
                    Damage.text = ((int)damage).ToString();
                    break;
                case DamageType.DAMAGE:
                    Damage.font = fonts[0];
                    break;
                case DamageType.CRITICAL:
                    Damage.font = fonts[1];
                    // Critical hits get a C prefix, e.g. 120.9 shows as C120.
                    Damage.text = "C" + (int)damage;
                    break;
                case DamageType.POISION:
                    Damage.font = fonts[0];
                    break;
                case DamageType.Invincible:
                    Damage.font = fonts[0];
                    break;
                case DamageType.Thorns:
                    Damage.font = fonts[0];
                    break;
                case DamageType.LifeSteal:
                    Damage.font = fonts[2];
                    Damage.text = "+" + (int)damage;
                    break;
                case DamageType.Dodge:
                    Damage.font = fonts[0];
                    // A dodge shows only D, with no number.
                    Damage.text = "D";
                    break;
                case DamageType.GAUARD:
                    Damage.font = fonts[0];
                    Damage.text = "G" + (int)damage;
                    break;
            }
            disappearTimer = DISAPPEAR_TIMER_MAX;
        }
        catch (Exception) { }
    }

    protected override void UpdatePosition() {
        if (owner != null)
        {
            // The offset grows from zero each frame; after 0.5 s at a y speed of 5, the text sits
            // 2.5 units above owner.pos plus offset.
            posOffet += moveVector * Time.deltaTime;
            transform.position = owner.pos + posOffet + offset;
            disappearTimer -= Time.deltaTime;

            // Clearing owner stops further updates, and resetting posOffet makes the next use
            // start at its role.
            if (disappearTimer<=DISAPPEAR_TIMER_MAX-1)
            {
                _roleEntity = null;

                owner = null;
                posOffet = Vector3.zero;
                gameObject.SetActive(false);
                DamageTextPool.Release(this);


            }
        }
    }
}
