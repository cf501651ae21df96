/*
 * Holds every player-data object, created up front so code writing defaults has targets, plus the
 * static language data. InitData runs after configs are read. It builds the language lookup,
 * groups box and attribute configs by key, counts the newbie items and creates shopBoxesData.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 玩家的全部数据。
/// 存档为空时各个 Get*Cmd 直接往这些对象里写默认值, 所以它们一开始就建好;
/// 读到存档时整个替换。
/// </summary>
public class AppData
{
    //多语言, 静态方便到处取文字
    public static LanguageData languageData;

    public UserInfo userInfo = new UserInfo();
    public ItemData itemData = new ItemData();
    public RoleData roleData = new RoleData();
    public GuideData guideData = new GuideData();
    public MergeData mergeData = new MergeData();
    public IapData iapData = new IapData();
    public AdCountInfo AdcountData = new AdCountInfo();
    public TaskData taskData = new TaskData();
    public SignInfo signInfo = new SignInfo();
    public RankData rankData = new RankData();
    public LevelRewardData levelRewardData = new LevelRewardData();
    public DanRewardData danRewardData = new DanRewardData();
    public BattleResultBoxData battleResultBoxData = new BattleResultBoxData();
    public ShopItemsData shopItemsData = new ShopItemsData();
    /// <summary>
    /// This stays null until InitData builds it from the shop item configs.
    /// </summary>
    public ShopBoxesData shopBoxesData;
    public ShopFreeData shopFreeData = new ShopFreeData();
    public WeaponSkinData weaponSkinData = new WeaponSkinData();

    /// <summary>
    /// 配置读完后调用: 建立语言数据, 补齐按 id 分组的配置
    /// </summary>
    public void InitData(ConfigData configData)
    {
        languageData = new LanguageData(configData.languageConfigs);

        //宝箱掉落按箱子id分组
        Group(configData.boxByBoxIdConfigs, configData.boxConfigs.Values, box => box.BoxID);
        //装备词条按强化等级分组
        Group(configData.attributeByLevel, configData.attributeConfigs.Values, attribute => attribute.Level);

        //新手礼包是道具 1020 起连续的几个
        UserInfo.newbieEquipCount = 0;
        // Counts consecutive item ids from 1020: with items 1020, 1021 and 1022 but no 1023, the
        // count is 3.
        while (configData.itemConfig.ContainsKey(1020 + UserInfo.newbieEquipCount))
        {
            UserInfo.newbieEquipCount++;
        }

        shopBoxesData = new ShopBoxesData(configData.shopItemConfigs);
    }

    //按 key 分组; 配置里已经分好组时不动
    private static void Group<K, V>(Dictionary<K, List<V>> groups, IEnumerable<V> values, Func<V, K> key)
    {
        // Configs that already hold grouped data are left alone. Otherwise each value is appended
        // to its key's list in enumeration order; for example, boxes with BoxID 1, 2, 1 give 1 →
        // [first, third] and 2 → [second].
        if (groups.Count > 0)
        {
            return;
        }
        foreach (V value in values)
        {
            if (!groups.ContainsKey(key(value)))
            {
                groups.Add(key(value), new List<V>());
            }
            groups[key(value)].Add(value);
        }
    }

    public static string GetLangStr(string key)
    {
        // InitData must have run first, since languageData is only assigned there.
        return languageData.GetString(key);
    }
}
