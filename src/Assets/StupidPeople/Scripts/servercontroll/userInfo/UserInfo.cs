/*
 * Holds the player's saved profile: currencies, level, rank, selected heroes, daily video
 * counters, timestamps and report flags. Most properties that screens watch raise a named event
 * through changeProperty, and only when the value really changes. selectRoleId is the exception
 * and fires on every assignment. Several properties share one event: Dan and DanStar both raise
 * RANK_CHANGE, and roldId and selectRoleId both raise SELECT_ROLE_CHANGE. IsShowNewbieEquip
 * combines the shared static newbieEquipCount with this player's claim count and last claim time.
 * The two effect methods raise events that carry a screen position instead of changing data.
 */
using System;
using UnityEngine;

/// <summary>
/// 玩家数据, 存在 "user_info" 里。
/// 界面关心的字段在赋值时发出事件, 由调用方 commit。
/// </summary>
[Serializable]
public class UserInfo : IData
{
    public const string COIND_CHANGE = "coin-change";
    public const string DIAMOND_CHANGE = "diamond-change";
    public const string LEVEL_CHANGE = "level-change";
    public const string EXP_CHANGE = "exp-change";
    //段位或星数改变
    public const string RANK_CHANGE = "rank-change";
    //选中的英雄或使用中的英雄改变
    public const string SELECT_ROLE_CHANGE = "select-role-change";
    public const string DIAL_FREE_COUNT = "dial-free-count";
    public const string NEWBIT_EQUIP_TIME = "newbie-equip-time";
    public const string SHOW_COIN_EFFECT = "show-coin-effect";
    public const string SHOW_DIAMOND_EFFECT = "show-diamond-effect";

    //配置里连续的新手礼包个数(道具 1020, 1021 ...), 由 AppData.InitData 算出
    public static int newbieEquipCount;

    /// <summary>
    /// Starts as the text "0" rather than null, so a new record already holds a number string.
    /// </summary>
    private string _coin = "0";
    private int _diamonds;
    private int _level;
    private int _exp;
    private int _Dan;
    private int _DanStar;
    private int _roldId;
    private int _selectRoleId;
    private int _dialFree;
    private int _newbieEquipTime;

    public string nick;
    //离线收益, 登录时计算
    public System.Numerics.BigInteger offLineCoin;
    public int offLineDiamond;
    //历史最高段位
    public int maxDan;
    //胜利次数(只统计前两次, 用于上报)
    public int winTimes;
    public int guideId;
    //大厅展示的武器
    public int TrueWeaponID;
    //免费全技能次数
    public int freeAllSkillTimes;
    public int downloadYiDaoCount;
    public int downloadShouYouCount;

    //今日各处看视频的次数
    public int VedioChestMax;
    public int VedioBossReviveMax;
    public int VedioCoinMax;
    public int VedioDialMax;
    public int VedioDiamondMax;
    public int VedioReviveMax;

    //时间都是 DateTime.Ticks
    public long registTime;
    public long lastLoginTime;
    public long lastOfflineTime;
    /// <summary>
    /// Read back with new DateTime(ticks); left at 0 it falls on the first day of year 1, which
    /// never matches today.
    /// </summary>
    public long lastNewbieEquipTime;

    //是否上报过首次登录/击杀/移动
    public bool IsLogoned;
    public bool IsKilled;
    public bool IsMoved;

    //金币, 大数用字符串保存
    public string coin
    {
        get { return _coin; }
        set
        {
            // The comparison is on text, so "100" and "0100" count as different values and both
            // fire COIND_CHANGE.
            if (_coin != value)
            {
                _coin = value;
                changeProperty(COIND_CHANGE);
            }
        }
    }

    public int diamonds
    {
        get { return _diamonds; }
        set
        {
            if (_diamonds != value)
            {
                _diamonds = value;
                changeProperty(DIAMOND_CHANGE);
            }
        }
    }

    public int level
    {
        get { return _level; }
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
        get { return _exp; }
        set
        {
            if (_exp != value)
            {
                _exp = value;
                changeProperty(EXP_CHANGE);
            }
        }
    }

    //段位
    public int Dan
    {
        get { return _Dan; }
        set
        {
            if (_Dan != value)
            {
                _Dan = value;
                changeProperty(RANK_CHANGE);
            }
        }
    }

    //段位星数
    public int DanStar
    {
        get { return _DanStar; }
        set
        {
            // Shares RANK_CHANGE with Dan, so updating both in a row can fire the event twice.
            if (_DanStar != value)
            {
                _DanStar = value;
                changeProperty(RANK_CHANGE);
            }
        }
    }

    //使用中的英雄
    public int roldId
    {
        get { return _roldId; }
        set
        {
            // Shares SELECT_ROLE_CHANGE with selectRoleId, so listeners can't tell from the event
            // alone which one changed.
            if (_roldId != value)
            {
                _roldId = value;
                changeProperty(SELECT_ROLE_CHANGE);
            }
        }
    }

    //界面上选中的英雄; 重新选同一个也要通知, 打开英雄界面靠它刷新
    public int selectRoleId
    {
        get { return _selectRoleId; }
        set
        {
            _selectRoleId = value;
            changeProperty(SELECT_ROLE_CHANGE);
        }
    }

    //转盘免费次数
    public int dialFree
    {
        get { return _dialFree; }
        set
        {
            if (_dialFree != value)
            {
                _dialFree = value;
                changeProperty(DIAL_FREE_COUNT);
            }
        }
    }

    //已领取的新手礼包个数
    public int newbieEquipTime
    {
        get { return _newbieEquipTime; }
        set
        {
            if (_newbieEquipTime != value)
            {
                _newbieEquipTime = value;
                changeProperty(NEWBIT_EQUIP_TIME);
            }
        }
    }

    /// <summary>
    /// 还有没领的新手礼包, 且今天还没领过
    /// </summary>
    public bool IsShowNewbieEquip()
    {
        // newbieEquipCount is static and starts at 0, so until it is set this always returns
        // false.
        if (newbieEquipTime >= newbieEquipCount)
        {
            return false;
        }
        // For example, with count 3: claimed 1 today gives false, claimed 1 yesterday gives true,
        // and claimed 0 gives true whatever the stored date.
        return newbieEquipTime == 0 || !Utils.SameDay(new DateTime(lastNewbieEquipTime), DateTime.Now);
    }

    //从界面上的位置飞金币
    public void ShowCoinEffect(Vector3 pos)
    {
        // The position travels with the event, so listeners know where the coins should start.
        changeProperty(SHOW_COIN_EFFECT, pos);
    }

    //从界面上的位置飞钻石
    public void ShowDiamondEffect(Vector3 pos)
    {
        changeProperty(SHOW_DIAMOND_EFFECT, pos);
    }
}
