/*
 * Builds skills and the config sets they use, attaches skills to items, roles, battle entities and
 * boxes, picks targets, and queues the orders that cast a skill. InitSkill creates a SkillInfo,
 * and InitSkillEffects walks its search rule and effects; each effect can pull in fx, projectiles
 * and buffs, and each buff can pull in more effects. AddConfig stores each id once per skill.
 * SetSkillTarget takes its range from GetIndicateRange and finds enemies through GetEnemys.
 * UseSkill then turns the skill into either an instant action or a precast, cast and spasticity
 * order sequence.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillUtils
{
    /// <summary>
    /// 创建技能并载入技能用到的配置
    /// </summary>
    public static SkillInfo InitSkill(GameApp app, string id, int level, SkillConfig config)
    {
        SkillInfo skill = new SkillInfo(id, level);
        skill.skillConfig = config;
        // The config must be set before InitSkillEffects runs, because it reads skill.skillConfig.
        InitSkillEffects(app, skill);
        return skill;
    }

    /// <summary>
    /// 载入技能用到的效果,buff,子弹,特效,搜索配置(包括buff里的效果)
    /// </summary>
    public static void InitSkillEffects(GameApp app, SkillInfo skill)
    {
        // Clearing first lets the same SkillInfo be reloaded without keeping configs from an
        // earlier load.
        skill.effects.Clear();
        skill.buffConfigs.Clear();
        skill.projectileConfigs.Clear();
        skill.fxConfigs.Clear();
        skill.searchConfigs.Clear();

        SkillConfig config = skill.skillConfig;
        // AddConfig skips a null or unknown search rule.
        AddConfig(skill.searchConfigs, app.configData.searchConfigs, config.SearchRule, out _);
        if (config.PreCastEffects != null)
        {
            for (int i = 0; i < config.PreCastEffects.Count; i++)
            {
                AddEffectConfig(app, skill, config.PreCastEffects[i]);
            }
        }
        // Effects is a list of lists, and every inner entry is loaded the same way as the flat
        // pre-cast list.
        if (config.Effects != null)
        {
            for (int i = 0; i < config.Effects.Count; i++)
            {
                for (int j = 0; j < config.Effects[i].Count; j++)
                {
                    AddEffectConfig(app, skill, config.Effects[i][j]);
                }
            }
        }
    }

    private static void AddEffectConfig(GameApp app, SkillInfo skill, string id)
    {
        EffectConfig effect;
        // Stopping when the effect is already loaded keeps the effect-buff-effect recursion
        // finite, even when buffs and effects refer to each other in a loop.
        if (!AddConfig(skill.effects, app.configData.effectConfigs, id, out effect))
        {
            return;
        }
        AddConfig(skill.fxConfigs, app.configData.fxConfigs, effect.Fx, out _);
        AddConfig(skill.projectileConfigs, app.configData.projectileConfigs, effect.Projectile, out _);
        if (effect.Buff != null)
        {
            for (int i = 0; i < effect.Buff.Count; i++)
            {
                AddBuffConfig(app, skill, effect.Buff[i]);
            }
        }
    }

    private static void AddBuffConfig(GameApp app, SkillInfo skill, string id)
    {
        BuffConfig buff;
        // The same guard applies to buffs: a buff already in buffConfigs is not walked again.
        if (!AddConfig(skill.buffConfigs, app.configData.buffConfigs, id, out buff))
        {
            return;
        }
        AddConfig(skill.fxConfigs, app.configData.fxConfigs, buff.Fx, out _);
        AddConfig(skill.searchConfigs, app.configData.searchConfigs, buff.SearchRule, out _);
        if (buff.Effect != null)
        {
            for (int i = 0; i < buff.Effect.Count; i++)
            {
                AddEffectConfig(app, skill, buff.Effect[i]);
            }
        }
    }

    //技能里还没有且配置里有的才加入(同一个配置只载入一次), 加入了返回true
    private static bool AddConfig<K, T>(Dictionary<K, T> skillConfigs, Dictionary<K, T> configs, K id, out T config)
    {
        config = default(T);
        // A null key is rejected before it reaches TryGetValue, which throws on null keys; for
        // value-type keys this check is always false.
        if (id == null || skillConfigs.ContainsKey(id) || !configs.TryGetValue(id, out config))
        {
            return false;
        }
        skillConfigs.Add(id, config);
        return true;
    }

    /// <summary>
    /// 物品技能: 物品的词条(attributes)就是技能id和等级
    /// </summary>
    public static void InitItemSkills(GameApp app, ItemInfo item)
    {
        SkillComponent skillComponent = ResetSkillComponent(item);
        for (int i = 0; i < item.attributes.Count; i++)
        {
            AttributeInfo attributeInfo = item.attributes[i];
            // The indexer throws if an attribute id has no skill config, so every item attribute
            // must name a configured skill.
            skillComponent.AddSkill(InitSkill(app, attributeInfo.id, attributeInfo.level, app.configData.skillConfigs[attributeInfo.id]));
        }
    }

    /// <summary>
    /// 角色技能: 角色配置的技能
    /// </summary>
    public static void InitRoleSkills(GameApp app, RoleInfo role)
    {
        SkillComponent skillComponent = ResetSkillComponent(role);
        AddConfigSkills(app, skillComponent, role.config.Skills, role.config.SkillLevels);
    }

    /// <summary>
    /// 战斗角色(AI)技能: 角色配置的技能
    /// </summary>
    public static void InitEntitySkills(GameApp app, BattleEntity entity)
    {
        // Unlike the item and role paths, this neither clears old skills nor adds components, so
        // the entity must already have a SkillComponent and new skills are appended.
        AddConfigSkills(app, entity.GetComponent<SkillComponent>(), entity.roleConfig.Skills, entity.roleConfig.SkillLevels);
    }

    /// <summary>
    /// 箱子技能: 箱子道具配置的词条
    /// </summary>
    public static void InitBoxSkills(GameApp app, BoxEntity box)
    {
        SkillComponent skillComponent = box.GetComponent<SkillComponent>();
        // Boxes clear their skills but, unlike ResetSkillComponent, expect the component to exist
        // already.
        skillComponent.skills.Clear();
        AddConfigSkills(app, skillComponent, box.config.Original, box.config.OriginalLevels);
    }

    private static void AddConfigSkills(GameApp app, SkillComponent skillComponent, List<string> ids, List<int> levels)
    {
        if (ids == null)
        {
            return;
        }
        for (int i = 0; i < ids.Count; i++)
        {
            // An absent or short level list defaults to level 1: ids A, B and C with levels [2]
            // load as levels 2, 1 and 1.
            int level = levels != null && i < levels.Count ? levels[i] : 1;
            // Each id must exist in skillConfigs, or the indexer throws.
            skillComponent.AddSkill(InitSkill(app, ids[i], level, app.configData.skillConfigs[ids[i]]));
        }
    }

    //物品/角色重新载入技能时清空旧技能(对象池复用, 读档), 没有组件时补上
    private static SkillComponent ResetSkillComponent(BaseEntity entity)
    {
        SkillComponent skillComponent = entity.GetComponent<SkillComponent>();
        if (skillComponent == null)
        {
            skillComponent = new SkillComponent();
            entity.AddComponent(skillComponent);
        }
        skillComponent.skills.Clear();
        // An AttributeComponent is added when absent, so the entity leaves here with both
        // components.
        if (entity.GetComponent<AttributeComponent>() == null)
        {
            entity.AddComponent(new AttributeComponent());
        }
        return skillComponent;
    }

    /// <summary>
    /// 设置技能目标: 目标点, 目标实体, 技能目标列表
    /// </summary>
    public static void SetSkillTarget(SkillInfo skill, MoveComponent moveComponent, BattleData battleData, BattleEntity source)
    {
        // Old targets are cleared first, so a reused skill never keeps a target from an earlier
        // cast.
        skill.skillTarget.Clear();
        skill.tragetEntity = null;

        float range = GetIndicateRange(skill, source);
        //默认朝向前方, 没有范围时取前方一米(保持朝向)
        Vector3 forward = moveComponent.forward;
        forward.y = 0;
        // The fallback point lies along the flattened facing direction at the indicate range, or 1
        // unit ahead when the range is zero or less.
        skill.targetPoint = moveComponent.pos + forward.normalized * (range > 0 ? range : 1);

        BaseEntity target = null;
        switch (skill.skillConfig.Indicate)
        {
            case IndicateType.Self:
                target = source;
                // A self-targeted skill aims at the caster's own position.
                skill.targetPoint = moveComponent.pos;
                break;
            case IndicateType.Enemy:
                //指定敌人的技能一定要有目标: 范围内没有就找最近的
                target = GetClosestEnemy(battleData, source, moveComponent, range);
                if (target == null)
                {
                    // float.MaxValue makes GetEnemys accept every hostile entity, so this finds
                    // the nearest enemy anywhere.
                    target = GetClosestEnemy(battleData, source, moveComponent, float.MaxValue);
                }
                break;
            case IndicateType.Auto_Near_Point:
                // Auto_Near_Point only looks inside the range, so it can end with no target and
                // keep the forward point.
                target = GetClosestEnemy(battleData, source, moveComponent, range);
                break;
            case IndicateType.RandomEnemy:
                List<BaseEntity> enemys = GetEnemys(battleData, source, moveComponent, range);
                if (enemys.Count > 0)
                {
                    target = Utils.GetRandomInList(enemys);
                }
                break;
        }

        // Indicate types with no case in the switch leave target null and keep the forward point.
        if (target != null)
        {
            skill.tragetEntity = target;
            skill.skillTarget.Add(target);
            if (target != source)
            {
                // An enemy target moves the point onto that target; a Self target keeps the
                // caster's position set above.
                skill.targetPoint = target.GetComponent<MoveComponent>().pos;
            }
        }
        else if (skill.skillConfig.Indicate == IndicateType.Enemy)
        {
            //没有活着的敌人, 对着自己
            skill.tragetEntity = source;
        }
    }

    //指示范围(没有配置时用搜索范围), 受武器范围加成影响
    private static float GetIndicateRange(SkillInfo skill, BattleEntity source)
    {
        // Example: with an IndicateRange of 0 and a search rule, the range falls back to that
        // rule's range at the skill level; a positive IndicateRange is used as it is.
        float range = skill.skillConfig.IndicateRange;
        SearchConfig searchConfig = skill.GetSearchConfigById(skill.skillConfig.SearchRule);
        if (range <= 0 && searchConfig != null)
        {
            range = searchConfig.GetRange(skill.level);
        }
        WeaponComponent weaponComponent = source.GetComponent<WeaponComponent>();
        AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
        // The range bonus applies only when both components exist and a current weapon is
        // equipped; GetSKillRange gets that weapon's type and the base range.
        if (weaponComponent != null && attributeComponent != null && weaponComponent.CurrentWeapon != null)
        {
            range = attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, range);
        }
        return range;
    }

    //范围内活着的敌人(角色和箱子)
    private static List<BaseEntity> GetEnemys(BattleData battleData, BattleEntity source, MoveComponent moveComponent, float range)
    {
        List<BaseEntity> result = new List<BaseEntity>();
        Vector3 pos = moveComponent.pos;
        // Only horizontal distance counts. The filter accepts an entity within range plus the r
        // value that GetRangeEntity passes for it, and a range of float.MaxValue accepts every
        // entity.
        List<BaseEntity> entitys = battleData.entityComponent.GetRangeEntity((targetPos, r) =>
        {
            Vector3 offset = targetPos - pos;
            offset.y = 0;
            return range == float.MaxValue || offset.magnitude <= range + r;
        }, (int)HeroType.PLAYER | (int)HeroType.BOX);
        for (int i = 0; i < entitys.Count; i++)
        {
            // The caster itself and anything CampComponent does not mark as hostile are dropped.
            if (entitys[i] != source && CampComponent.IsHostile(source, entitys[i]))
            {
                result.Add(entitys[i]);
            }
        }
        return result;
    }

    private static BaseEntity GetClosestEnemy(BattleData battleData, BattleEntity source, MoveComponent moveComponent, float range)
    {
        List<BaseEntity> enemys = GetEnemys(battleData, source, moveComponent, range);
        BaseEntity closest = null;
        float minDistance = float.MaxValue;
        for (int i = 0; i < enemys.Count; i++)
        {
            // Squared distance keeps the same ordering without a square root, but it includes
            // height while the range filter ignores it. On a tie the earlier entity wins because
            // the comparison is strict, and an empty list returns null.
            float distance = (enemys[i].GetComponent<MoveComponent>().pos - moveComponent.pos).sqrMagnitude;
            if (distance < minDistance)
            {
                minDistance = distance;
                closest = enemys[i];
            }
        }
        return closest;
    }

    /// <summary>
    /// 释放技能: 技能所在的武器走 前摇->施法->僵直, 不在武器上的技能立即释放
    /// </summary>
    public static void UseSkill(SkillInfo skill, BattleEntity source)
    {
        WeaponComponent weaponComponent = source.GetComponent<WeaponComponent>();
        // A weapon currently holding this skill is preferred; otherwise any weapon that has the
        // skill is used.
        WeaponInfo weapon = weaponComponent.weaponInfos.Find(w => w.currentSkill == skill);
        if (weapon == null)
        {
            weapon = weaponComponent.weaponInfos.Find(w => w.HasSkill(skill));
        }
        if (weapon == null)
        {
            // A skill on no weapon runs as a single InstantOrder, added with AddAction rather than
            // AddOrder.
            InstantOrder instant = source.GetOrder<InstantOrder>();
            instant.clear();
            instant.skill = skill;
            source.AddAction(instant);
            return;
        }

        // Each order is cleared before its fields are set. The three orders are added in precast,
        // cast and spasticity order, with durations from the skill config.
        PreCastOrder precast = source.GetOrder<PreCastOrder>();
        precast.clear();
        precast.weaponInfo = weapon;
        precast.skill = skill;
        precast.duration = skill.skillConfig.PreCastTime;
        source.AddOrder(precast);

        CastOrder cast = source.GetOrder<CastOrder>();
        cast.clear();
        cast.weaponInfo = weapon;
        cast.skill = skill;
        cast.duration = skill.skillConfig.CastTime;
        source.AddOrder(cast);

        SpasticityOrder spasticity = source.GetOrder<SpasticityOrder>();
        spasticity.clear();
        spasticity.weaponInfo = weapon;
        spasticity.skill = skill;
        spasticity.duration = skill.skillConfig.SpasticityTime;
        source.AddOrder(spasticity);
    }
}
