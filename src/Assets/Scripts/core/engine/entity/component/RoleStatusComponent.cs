/*
 * Holds status flags for a combat role. Counters such as stun, ice, the immunities, invincible,
 * isHited and spasticity mean active when above 0; isCasting, isShoting and isDead are booleans.
 * The isCan... methods combine them into whether the role can be interrupted, stunned or debuffed
 * and whether it can cast, charge, move or rotate. Only stun, ice, isMove and isDead notify
 * through changeProperty on change. cleanAll resets part of the state.
 */
using System;
using UnityEngine;

public class RoleStatusComponent : IData, IComp
{
    int _stun;
    int _ice;
    public int immuneInterrupt;
    public int immuneHitMotion;
    public int immuneStun;
    public int immuneDeBuff;
    /// <summary>
    /// A value above 0 makes all four isCan... checks for incoming effects fail, whatever the
    /// immunities hold.
    /// </summary>
    public int invincible;
    int _spasticity;
    public bool isCasting;
    public bool isShoting;
    public int isHited;
    int _isMove;
    bool _isDead;

    public const string STUN_CHANGE = "stun-change";
    public const string ICE_CHANGE = "ice-change";
    public const string IS_DEAD_CHANGE = "isDead-change";
    public const string IS_MOVE_CHANGE = "isMove-change";
    public int stun
    {
        get
        {
            return _stun;
        }
        set
        {
            if (_stun != value)
            {
                _stun = value;
                changeProperty(STUN_CHANGE);
            }
        }
    }
    public int ice
    {
        get
        {
            return _ice;
        }
        set
        {
            if (_ice != value)
            {
                _ice = value;
                changeProperty(ICE_CHANGE);
            }
        }
    }

    public int spasticity
    {
        get
        {
            return _spasticity;
        }

        set
        {
            // Clamped at 0, so 1 - 3 stores 0, and spasticity never counts as active below zero.
            _spasticity = Math.Max(0, value);
        }
    }
    public int isMove
    {
        get
        {
            return _isMove;
        }
        set
        {
            if (_isMove != value)
            {
                _isMove = value;
                changeProperty(IS_MOVE_CHANGE);
            }
        }
    }
    public MotionState attackMotion = MotionState.None;
    public bool isDead
    {
        get => _isDead; set
        {
            if (_isDead != value)
            {
                _isDead = value;
                // Passes the new value along with the key.
                changeProperty(IS_DEAD_CHANGE, _isDead);
            }
        }
    }

    //动作技能是否能被打断（2-击飞类）
    public bool isCanInterrupt()
    {
        // True only when both invincible and immuneInterrupt are at or below 0.
        return invincible <= 0 && !(immuneInterrupt > 0);
    }

    //动作技能是否被动作技能打断（3-击退类，4-抓取类）
    public bool isCanHited()
    {
        return invincible <= 0 && !(immuneHitMotion > 0);
    }

    //是否能被眩晕
    public bool isCanStun()
    {
        return invincible <= 0 && !(immuneStun > 0);
    }

    //是否添加减益buff
    public bool isCanAddDeBuff()
    {
        return invincible <= 0 && !(immuneDeBuff > 0);
    }

    //是否能释放技能
    public bool isCanCastSkill()
    {
        // Casting also needs spasticity at 0 and no cast in progress. Charging skips those two, so
        // a role in spasticity can charge but not cast.
        return !isStun() && !isIce() && spasticity <= 0 && isHited <= 0 && !isDead && !isCasting;
    }

    //是否能蓄力
    public bool isCanChargeCast()
    {
        return !isStun() && !isIce() && isHited <= 0 && !isDead;
    }

    //是否能移动
    public bool isCanMove()
    {
        // Moving and rotating use the same conditions.
        return !isStun() && !isIce() && spasticity <= 0 && isHited <= 0 && !isDead;
    }

    public bool isCanRotate()
    {
        return !isStun() && !isIce() && spasticity <= 0 && isHited <= 0 && !isDead;
    }
    
    public bool isStun()
    {
        return stun > 0;
    }

    public bool isIce()
    {
        return ice > 0;
    }

    public void cleanAll()
    {
        // Resets stun, spasticity, invincible, immuneInterrupt, movement, attack motion, hit and
        // death. Ice, the other immunities and the casting and shooting flags keep their values.
        stun = 0;
        spasticity = 0;
        invincible = 0;
        immuneInterrupt = 0;
        isMove = 0;
        attackMotion = MotionState.None;
        isHited = 0;
        isDead = false;
    }
}
