/*
 * One hero as save data and a BaseEntity with skill and attribute components, with config filled
 * in after loading. fight reuses ItemInfo.GetFight. status raises STATUS_CHANGE only on a real
 * change. AddEquip puts an item into the slot whose pos maps to the given part and hands back the
 * old item.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 一个英雄的数据, 存在 "role_info" 里。
/// 自带技能和属性组件, 身上 6 个装备格子(EquipInfo, 下标即部位)。
/// </summary>
[Serializable]
public class RoleInfo : BaseEntity
{
    public const string STATUS_CHANGE = "status-change";

    public int roleId;
    //碎片数量
    public int fragment;
    //装备格子
    public List<EquipInfo> equipInfos = new List<EquipInfo>();

    [JsonIgnore]
    public RoleConfig config;

    private int _status = RoleStatus.NoOpen;

    public RoleInfo()
    {
        AddComponent(new SkillComponent());
        AddComponent(new AttributeComponent());
    }

    //状态, 见 RoleStatus
    public int status
    {
        get { return _status; }
        set
        {
            if (_status != value)
            {
                _status = value;
                changeProperty(STATUS_CHANGE);
            }
        }
    }

    //战斗力
    [JsonIgnore]
    public int fight
    {
        get { return ItemInfo.GetFight(GetComponent<AttributeComponent>()); }
    }

    /// <summary>
    /// 穿上装备, 返回这个部位原来的装备(没有则为 null)
    /// </summary>
    public ItemInfo AddEquip(EquipType type, ItemInfo itemInfo)
    {
        // A null result covers both cases, no slot for this part and an empty slot, so callers
        // cannot tell them apart from the return value.
        EquipInfo equipInfo = GetMaxFightByType(type);
        if (equipInfo == null)
        {
            return null;
        }
        ItemInfo last = equipInfo.itemInfo;
        // unique is the saved link that ItemData.GetItemUnique matches later, and itemInfo is the
        // live reference; both change before the single commit.
        equipInfo.unique = itemInfo.unique;
        equipInfo.itemInfo = itemInfo;
        equipInfo.commit();
        return last;
    }

    /// <summary>
    /// 这个部位的装备格子(武器没有格子, 返回 null)
    /// </summary>
    public EquipInfo GetMaxFightByType(EquipType type)
    {
        return equipInfos.Find(e => EquipInfo.GetTypeByPos(e.pos) == type);
    }

    //未解锁时的解锁说明
    public string GetUnlockDesc()
    {
        // Needs config set; when UnlockCondition contains 5 the text is built from ConditionValue,
        // otherwise config.Way is shown.
        if (config.UnlockCondition.Contains(5))
        {
            return string.Format("集齐{0}个碎片解锁", config.ConditionValue);
        }
        return config.Way;
    }
}
