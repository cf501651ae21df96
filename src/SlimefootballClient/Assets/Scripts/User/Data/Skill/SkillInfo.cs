/*
 * Holds one skill's id, level and configuration, the effect, buff, projectile, fx and search
 * configs it uses, and per-cast targets. Lookups return null on a missing id. GetEffectDesc fills
 * the description with level-scaled effect values. As IData, it queues an interrupt change that
 * listeners receive on the next commit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 技能数据: 技能配置 + 用到的效果/buff/子弹/特效/搜索配置 + 释放时的目标
[Serializable]
public class SkillInfo : IData
{
    /// <summary>
    /// Change name queued by SkillBeInterrupt; handlers registered under it run when commit is
    /// called.
    /// </summary>
    public const string SKILL_INTERRUPT = "skill-interrupt";

    public string id;
    public int level;
    public SkillConfig skillConfig;

    //技能用到的配置, 由SkillUtils.InitSkillEffects填充
    public Dictionary<string, EffectConfig> effects = new Dictionary<string, EffectConfig>();
    public Dictionary<string, BuffConfig> buffConfigs = new Dictionary<string, BuffConfig>();
    public Dictionary<string, ProjectileConfig> projectileConfigs = new Dictionary<string, ProjectileConfig>();
    public Dictionary<string, FxConfig> fxConfigs = new Dictionary<string, FxConfig>();
    public Dictionary<int, SearchConfig> searchConfigs = new Dictionary<int, SearchConfig>();

    //释放目标
    [NonSerialized]
    public List<BaseEntity> skillTarget = new List<BaseEntity>();
    /// <summary>
    /// The target references are marked NonSerialized, while targetPoint below is not.
    /// </summary>
    [NonSerialized]
    public BaseEntity tragetEntity;
    public Vector3 targetPoint;

    public SkillInfo(string id, int level)
    {
        this.id = id;
        this.level = level;
    }

    public EffectConfig GetEffectConfigById(string id)
    {
        return Find(effects, id);
    }

    public BuffConfig GetBuffConfigById(string id)
    {
        return Find(buffConfigs, id);
    }

    public ProjectileConfig GetProjectileConfigById(string id)
    {
        return Find(projectileConfigs, id);
    }

    public FxConfig GetFxConfig(string id)
    {
        return Find(fxConfigs, id);
    }

    //技能没有搜索规则时返回null
    public SearchConfig GetSearchConfigById(int id)
    {
        return Find(searchConfigs, id);
    }

    //没有这个配置时返回null
    private static T Find<K, T>(Dictionary<K, T> configs, K id) where T : class
    {
        T config;
        configs.TryGetValue(id, out config);
        return config;
    }

    //技能效果描述: 技能描述里的{0},{1}...依次是各个效果在当前等级的数值
    public string GetEffectDesc()
    {
        List<object> values = new List<object>();
        // Effects is walked outer list first, then each inner list in order, and that order
        // decides which value fills {0}, {1} and so on.
        for (int i = 0; i < skillConfig.Effects.Count; i++)
        {
            for (int j = 0; j < skillConfig.Effects[i].Count; j++)
            {
                EffectConfig effect = GetEffectConfigById(skillConfig.Effects[i][j]);
                if (effect != null)
                {
                    // The value is BaseValue plus LvUpValue for each level above 1: base 10 and
                    // step 2 at level 3 give 14. Ids with no config add nothing, which shifts the
                    // later placeholders.
                    values.Add(effect.BaseValue + effect.LvUpValue * (level - 1));
                }
            }
        }
        return string.Format(skillConfig.Des, values.ToArray());
    }

    //持续释放的技能, 施法结束时才消耗弹药
    public bool IsKeepSkill()
    {
        return skillConfig.SkillType == SkillType.keep || skillConfig.SkillType == SkillType.charge_kepp;
    }

    //需要按住的技能(蓄力/持续)
    public bool IsChargeSkill()
    {
        // Keep skills count as charge skills too, so this is true for the charge, keep and
        // charge_kepp types.
        return skillConfig.SkillType == SkillType.charge || IsKeepSkill();
    }

    //技能被打断, 通知跟随技能的子弹/特效
    public void SkillBeInterrupt()
    {
        changeProperty(SKILL_INTERRUPT);
    }

    //技能本身不计时, 冷却在武器上(WeaponInfo.CD)
    public void frameUpdate(float delta)
    {
    }
}
