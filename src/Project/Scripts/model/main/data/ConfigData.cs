/*
 * Holds every static game configuration table as one object, which GetConfigCmd loads whole. It is
 * marked [Serializable] because the download path reads it with BinaryFormatter, which requires
 * that attribute. Most tables are dictionaries keyed by an int or string ID. The Get commands
 * index them directly, for example gameConfig for starting values, and roleConfig and itemConfig
 * to relink saved roles and items.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConfigData
{
    /// <summary>
    /// Single values are read by numeric key through .Value. GetUserInfoCmd and
    /// GetBattleResultBoxDataCmd index fixed entries, so those keys must be present or the lookup
    /// throws.
    /// </summary>
    public Dictionary<int, GameConfig> gameConfig = new Dictionary<int, GameConfig>();
    /// <summary>
    /// Every value here becomes a role for a new player, except Boss-career entries. Saved roles
    /// are re-bound to these entries by roleId.
    /// </summary>
    public Dictionary<int, RoleConfig> roleConfig = new Dictionary<int, RoleConfig>();
    public Dictionary<int, ItemConfig> itemConfig = new Dictionary<int, ItemConfig>();
    public Dictionary<int, SignConfig> signConfig = new Dictionary<int, SignConfig>();
    public List<MapConfig> mapConfigs = new List<MapConfig>();
    public Dictionary<string, SkillConfig> skillConfigs = new Dictionary<string, SkillConfig>();
    public Dictionary<int, SearchConfig> searchConfigs = new Dictionary<int, SearchConfig>();
    public Dictionary<string, FxConfig> fxConfigs = new Dictionary<string, FxConfig>();
    public Dictionary<string, EffectConfig> effectConfigs = new Dictionary<string, EffectConfig>();
    public Dictionary<string, BuffConfig> buffConfigs = new Dictionary<string, BuffConfig>();
    public Dictionary<int, TrialConfig> trialConfigs = new Dictionary<int, TrialConfig>();
    public Dictionary<string,LanguageConfig> languageConfigs = new Dictionary<string, LanguageConfig>();
    public Dictionary<int, BoxConfig> boxConfigs = new Dictionary<int, BoxConfig>();
    /// <summary>
    /// Holds the same BoxConfig type as boxConfigs, grouped into lists under an int key so one key
    /// returns several entries.
    /// </summary>
    public Dictionary<int,List<BoxConfig>> boxByBoxIdConfigs = new Dictionary<int, List<BoxConfig>>();

    public Dictionary<int, ShopItemConfig> shopItemConfigs = new Dictionary<int, ShopItemConfig>();
    public Dictionary<int, DanConfig> medalConfigs = new Dictionary<int, DanConfig>();
    public Dictionary<int, PlayerExpConfig> playerExpConfigs = new Dictionary<int, PlayerExpConfig>();
    public Dictionary<int, DanConfig> danConfigs = new Dictionary<int, DanConfig>();
    public Dictionary<int, SkinConfig> skinConfigs = new Dictionary<int, SkinConfig>();
    public Dictionary<string, ProjectileConfig> projectileConfigs = new Dictionary<string, ProjectileConfig>();
    public List<AIConfig> aiConfigs = new List<AIConfig>();
    public Dictionary<string, AIWeaponConfig> aiWeaponConfigs = new Dictionary<string, AIWeaponConfig>();
    public List<AIConfig> bossAiConfigs = new List<AIConfig>();
    public Dictionary<int, BossRankConfig> bossRankConfigs = new Dictionary<int, BossRankConfig>();
    public List<RankAIConfig> rankAIConfigs = new List<RankAIConfig>();
    public List<RankRewardConfig> rankRewardConfigs = new List<RankRewardConfig>();

    public Dictionary<int, LotteryConfig> lotteryConfigs = new Dictionary<int, LotteryConfig>();
    public Dictionary<int, TaskConfig> taskConfigs = new Dictionary<int, TaskConfig>();
    public Dictionary<int, AttributeConfig> attributeConfigs = new Dictionary<int, AttributeConfig>();
    /// <summary>
    /// Holds lists of AttributeConfig grouped under an int key, alongside the flat attributeConfigs
    /// table.
    /// </summary>
    public Dictionary<int, List<AttributeConfig>> attributeByLevel = new Dictionary<int, List<AttributeConfig>>();
    public List<TipsConfig> tipsConfigs = new List<TipsConfig>();
    public string[] SensitiveWordsData;
}
