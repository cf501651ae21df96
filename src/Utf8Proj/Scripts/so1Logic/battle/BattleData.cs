/*
 * Holds the state of one battle: its type, the player and boss entities, the per-battle
 * components, counters and UI notifications. Notifications go out through changeProperty with the
 * string keys declared below. The state and ShowSettlement setters notify only when the value
 * actually changes, while the Show methods notify on every call. The constructor builds the
 * entity, bullet, message, camp, warn, fx and damage-statistic components. It passes this object
 * to BattleEntityComponent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
public class BattleData : IData
{
    public const string SHOW_START = "show-start";
    public const string SHOW_REVIVE = "show-revive";
    public const string SHOW_BOSS_REVIVE = "show-boss-revive";
    public const string SHOW_SETTLEMENT = "game-over";
    public const string SHOW_WIN = "show-win";
    public const string STATE_CHANGE = "state-change";
    public const string SHOW_KILL_BOSS_TIP = "show-kill-boss-tip";

    public int isFirstBattle;
    public BattleType battleType;
    public BattleLoadingData battleLoadingData;
    public int currentMapIndex;
    public BattleEntity playerInfo;
    public BattleEntity bossInfo;
    public int Ranking;
    public int advanceConsume;
    public bool isDoubleDamage;
    public bool trailAllSkill;
    public DamageStatisticComponent damageStatisticComponent;

    public BattleEntityComponent entityComponent;
    public BulletComponent bulletComponent;
    public WarnComponent warnComponent;
    public FxComponent fxComponent;
    public DamageComponent damageComponent;
    public MessageComponent messageComponent;
    public CampComponent campComponent;
    public MapInfo mapInfo;
    public List<int> TrialWeapons = new List<int>();

    private GameState _state = GameState.Prepare;
    /// <summary>
    /// Assigning the current value again sends no STATE_CHANGE notification.
    /// </summary>
    public GameState state
    {
        get {
            return _state;
        }
        set {
            if (_state != value)
            {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    public SequenceQueue queue = new SequenceQueue();
    public Dictionary<string,int> skillUserCount = new Dictionary<string, int>();
    public Dictionary<string,int> skillHitCount = new Dictionary<string, int>();
    public Dictionary<string,int> skillSelectCount = new Dictionary<string, int>();
    public DateTime startTime;

    public int PopSkillCount;
    public int ChooseSKillCount;
    public int OpenBoxCount;
    public int KillCount;
    public int DeadCount;
    public int Damage;
    public int OnlyKnife;

    private int reviveTimes = 0;
    /// <summary>
    /// Unlike state and ShowSettlement, changing this value sends no notification.
    /// </summary>
    public int ReviveTimes
    {
        get
        {
            return reviveTimes;
        }
        set
        {
            if (reviveTimes != value)
            {
                reviveTimes = value;
            }
        }
    }

    public void ShowRevive(string nick)
    {
        changeProperty(SHOW_REVIVE, nick);
    }

    public void ShowBossRevive()
    {
        changeProperty(SHOW_BOSS_REVIVE);
    }

    private bool showSettlement = false;
    public bool ShowSettlement
    {
        get
        {
            return showSettlement;
        }
        set
        {
            if(showSettlement != value)
            {
                showSettlement = value;
                changeProperty(SHOW_SETTLEMENT);
            }
        }
    }

    public void ShowStart()
    {
        changeProperty(SHOW_START);
    }

    public void ShowWin()
    {
        changeProperty(SHOW_WIN);
    }

    /// <summary>
    /// Any other value, including an unset Ranking of 0, counts as not a win.
    /// </summary>
    public bool IsWin()
    {
        // 第一名为玩家 胜利
        return Ranking == 1;
    }

    public BattleData()
    {
        entityComponent = new BattleEntityComponent(this);
        bulletComponent = new BulletComponent();
        messageComponent = new MessageComponent();
        campComponent = new CampComponent();
        warnComponent = new WarnComponent();
        fxComponent = new FxComponent();
        damageStatisticComponent = new DamageStatisticComponent();
        reviveTimes = 0;
    }

    /// <summary>
    /// Compares references; when bossInfo is null, a null target also counts as the boss.
    /// </summary>
    internal bool IsBoss(BaseEntity target)
    {
        return bossInfo == target;
    }
    internal bool IsNotBoss(BaseEntity target)
    {
        return !IsBoss(target);
    }
    internal bool IsPlayer(BaseEntity target)
    {
        return target == playerInfo;
    }
    internal bool IsNotPlayer(BattleEntity target)
    {
        return !IsPlayer(target);
    }

    internal void ShowKillBossTip(string nick)
    {
        changeProperty(SHOW_KILL_BOSS_TIP, nick);
    }

    // 刷新实体排名
    public void refreshEnityRank() {
        // Each dead entity other than the player whose Rank is at most Ranking moves up by one.
        // Example: with Ranking 3, a dead entity at rank 3 becomes 2, while one at rank 5 is
        // unchanged. Every call decrements again.
        foreach (BattleEntity p in entityComponent.players) {
            CurrentAttributeComponent c = p.GetComponent<CurrentAttributeComponent>();
            if (c.IsDead && IsNotPlayer(p) && c.Rank <= Ranking) {
                c.Rank -= 1;
            }
        }
    }
}
