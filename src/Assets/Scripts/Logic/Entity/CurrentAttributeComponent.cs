/*
 * Holds the runtime combat values of an entity. hp, level, exp, killCount and SkillCount each
 * raise their own change event only when the value actually changes. DeadCount, lastKillTime,
 * maxExp, Rank, Dan and IsCreateOver are plain stores that raise nothing. Life and death are
 * derived from hp alone.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CurrentAttributeComponent : IData, IComp
{
    public const string HP_CHANGE = "hp-change";
    public const string KILL_COUNT_CHANGE = "kill-count-change";
    public const string EXP_CHANGE = "exp-change";
    public const string LEVEL_CHANGE = "level-change";
    private float _hp;
    private int deadCount;
    private int _level;
    private int _exp;
    private int _killCount;
    public long lastKillTime;//最后击杀时间
    public bool IsCreateOver;
    public int maxExp;
    public int Rank = int.MaxValue;

    #region 兑换技能 hp 增加需要的次数
    public const string SKILL_COUNT_CHANGED = "skill-count-changed";
    int skillCount;
    #endregion

    public float hp
    {
        get
        {
            return _hp;
        }
        set
        {
            // Exact float comparison: any nonzero difference raises HP_CHANGE.
            if (_hp != value)
            {
                _hp = value;
                changeProperty(HP_CHANGE);
            }
        }
    }

    public int DeadCount
    {
        get
        {
            return deadCount;
        }
        // Assigning a new value raises no event, unlike the other setters.
        set
        {
            if (deadCount != value)
            {
                deadCount = value;
            }
        }
    }
    public bool IsDead
    {
        // Dead means hp below 1, so hp 0.5 counts as dead and hp 1 as alive.
        get { return _hp < 1; }
    }

    public bool IsAlive
    {
        get { return !IsDead; }
    }

    public int level
    {
        get
        {
            return _level;
        }
        set
        {
            if (_level != value)
            {
                _level = value;
                changeProperty(LEVEL_CHANGE);
            }
        }
    }

    public int exp
    {
        get
        {
            return _exp;
        }
        set
        {
            if (_exp != value)
            {
                _exp = value;
                changeProperty(EXP_CHANGE);
            }
        }
    }

    public int killCount
    {
        get
        {
            return _killCount;
        }
        set
        {
            if (_killCount != value)
            {
                _killCount = value;
                // Only this event carries the new value as its payload.
                changeProperty(KILL_COUNT_CHANGE, _killCount);
            }
        }
    }
    public int SkillCount
    {
        get
        {
            return skillCount;
        }
        set
        {
            if (skillCount != value)
            {
                skillCount = value;
                changeProperty(SKILL_COUNT_CHANGED);
            }
        }
    }
    public int Dan;//跟排位切磋时候计算段位时需要使用
}
