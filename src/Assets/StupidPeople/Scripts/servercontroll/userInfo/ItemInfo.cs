/*
 * One owned item that is both save data and a BaseEntity. The constructor attaches a
 * SkillComponent and an AttributeComponent. config is left out of JSON and is filled in after
 * loading. fight is computed from the attribute component through GetFight, which RoleInfo also
 * uses. The name helpers wrap text in rich-text color tags picked by quality, and Clean resets the
 * item so the same instance can be used again.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 玩家拥有的一个物品(武器、装备、道具), 存在 "item_info" 里。
/// 自带技能和属性组件: 装备的词条是被动技能, 刷新属性后得到战斗力。
/// </summary>
[Serializable]
public class ItemInfo : BaseEntity
{
    public const string STATE_CHANGE = "state-change";

    //品质 1-5 的颜色(普通、高级、稀有、史诗、传奇)
    private static readonly string[] qualityColors = { "white", "#28CB0D", "#0066F2", "#8E00FB", "orange" };
    private static readonly string[] qualityNames = { "普通", "高级", "稀有", "史诗", "传奇" };

    //配置id
    public int ID;
    public int count;
    //强化等级
    public int level;
    //品质
    public int quality;
    //词条
    public List<AttributeInfo> attributes = new List<AttributeInfo>();

    [JsonIgnore]
    public ItemConfig config;

    private bool _state = false;

    public ItemInfo()
    {
        AddComponent(new SkillComponent());
        AddComponent(new AttributeComponent());
    }

    //是否穿戴中
    public bool state
    {
        get { return _state; }
        set
        {
            if (_state != value)
            {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    //战斗力
    [JsonIgnore]
    public int fight
    {
        get { return GetFight(GetComponent<AttributeComponent>()); }
    }

    public AttributeInfo GetAttributeInfoById(string id)
    {
        return attributes.Find(a => a.id == id);
    }

    public string GetQualityName()
    {
        return GetItemNameByQuality(qualityNames[QualityIndex(quality)], quality);
    }

    public string GetQualityItemName()
    {
        // Needs config set, since the item's display name comes from config.Name.
        return GetItemNameByQuality(config.Name, quality);
    }

    //按品质上色的名字
    public static string GetItemNameByQuality(string name, int quality)
    {
        return string.Format("<color={0}>{1}</color>", qualityColors[QualityIndex(quality)], name);
    }

    static int QualityIndex(int quality)
    {
        // Clamps quality into 1..5, then shifts it to a 0..4 index; for example 0 maps to 0
        // (white), 3 to 2 and 9 to 4 (orange).
        return Math.Min(Math.Max(quality, 1), qualityColors.Length) - 1;
    }

    /// <summary>
    /// 战斗力: 显示的属性数值之和, 百分比属性按百分数计
    /// </summary>
    public static int GetFight(AttributeComponent attributeComponent)
    {
        if (attributeComponent == null)
        {
            return 0;
        }
        float fight = 0;
        for (int i = 0; i < attributeComponent.attributes.Count; i++)
        {
            BaseFloatAttribute attribute = attributeComponent.attributes[i];
            if (attribute.show)
            {
                // For example, a 加成属性 of 0.15 counts as 15 and a flat 120 counts as 120, so the
                // total 135 is returned after rounding.
                fight += attribute.type == (int)ADDITIONAL_TYPE.加成属性 ? attribute.value * 100 : attribute.value;
            }
        }
        return (int)Math.Round(fight);
    }

    //放回对象池前清空
    public void Clean()
    {
        ID = 0;
        count = 0;
        level = 0;
        quality = 0;
        config = null;
        // Sets the backing field directly, so no STATE_CHANGE fires while resetting; unique and
        // the AttributeComponent contents are not touched.
        _state = false;
        attributes.Clear();
        // The constructor always adds a SkillComponent, so this lookup finds one.
        GetComponent<SkillComponent>().skills.Clear();
    }
}
