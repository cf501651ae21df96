/*
 * Static dispatcher from effect types to effect handlers. A static constructor maps each handled
 * EffectType to one shared handler, and each public method walks a list of effect configs from a
 * skill or buff, skips Only_Show entries, looks the handler up and calls its skill, buff or
 * removal method. ExecuteSkillPreCast and ExecuteSkill for non-passive skills, ExecuteBuff and
 * ExecuteBulletBuffs then ask the source's DamageComponent to show damage; ExecuteRemoveSkill,
 * ExecuteBuffAddEffect and ExecuteRemoveBuff do not.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Skill.Effect;

/// <summary>
/// 技能执行器。
/// </summary>
public class SkillExecutor
{

    /// <summary>
    /// One handler instance per effect type serves every entity, skill and buff, so any state a
    /// handler kept in fields would be shared by all callers at once.
    /// </summary>
    private static Dictionary<EffectType, BaseEffect> effects = new Dictionary<EffectType, BaseEffect>();

    /// <summary>
    /// Runs once, before the class is first used. Enum values without a case fall to default and
    /// get no entry; Only_Show is one of them, which works only because every execute loop filters
    /// it out before the lookup.
    /// </summary>
    static SkillExecutor()
    {
        foreach (EffectType effectType in Enum.GetValues(typeof(EffectType)))
        {
            switch (effectType)
            {
                case EffectType.Attribute_Damage:
                    effects.Add(effectType, new Damage_Effect_501());
                    break;
                case EffectType.Effect_Damage:
                    effects.Add(effectType, new Damage_Effect_502());
                    break;
                case EffectType.Hp_Recover:
                    effects.Add(effectType, new Damage_Effect_503());
                    break;
                case EffectType.Hp_Recover_Rate:
                    effects.Add(effectType, new Damage_Effect_504());
                    break;
                case EffectType.Motion_Effect:
                    effects.Add(effectType, new Action_Effect_601());
                    break;
                case EffectType.Direct_Bullet:
                    effects.Add(effectType, new Emitter_Effect_301());
                    break;
                case EffectType.Pos_Self_Bullet:
                    effects.Add(effectType, new Emitter_Effect_302());
                    break;
                case EffectType.Direction_Bullet:
                    effects.Add(effectType, new Emitter_Effect_303());
                    break;
                case EffectType.Pos_Fall_Bullet:
                    effects.Add(effectType, new Emitter_Effect_304());
                    break;
                case EffectType.Extended_Bullet:
                    effects.Add(effectType, new Emitter_Effect_305());
                    break;
              
                case EffectType.Random_Pos_Fall_Bullet:
                    effects.Add(effectType, new Emitter_Effect_306());
                    break;
                case EffectType.Curve_Bullet:
                    effects.Add(effectType, new Emitter_Effect_307());
                    break;
                case EffectType.Add_Buff:
                    effects.Add(effectType, new Modifier_Effect_1000());
                    break;
                case EffectType.Search_To_Add_Buff:
                    effects.Add(effectType, new Modifier_Effect_1001());
                    break;
                case EffectType.Add_Level_Buff:
                    effects.Add(effectType, new Modifier_Effect_1002());
                    break;
                case EffectType.Hit_Back_Move:
                    effects.Add(effectType, new Move_Effect_201());
                    break;
                case EffectType.Hero_Compel_Move:
                    effects.Add(effectType, new Move_Effect_202());
                    break;
                case EffectType.Attack_Add:
                    effects.Add(effectType, new Modifier_Effect_1());
                    break;
                case EffectType.Attack_Rate:
                    effects.Add(effectType, new Modifier_Effect_2());
                    break;
                case EffectType.Attack_Speed:
                    effects.Add(effectType, new Modifier_Effect_3());
                    break;
                case EffectType.Attack_Speed_Rate:
                    effects.Add(effectType, new Modifier_Effect_4());
                    break;
                case EffectType.Move_Speed:
                    effects.Add(effectType, new Modifier_Effect_5());
                    break;
                case EffectType.Move_Speed_Rate:
                    effects.Add(effectType, new Modifier_Effect_6());
                    break;
                case EffectType.Max_Hp_Add:
                    effects.Add(effectType, new Modifier_Effect_7());
                    break;
                case EffectType.Max_Hp_Add_Rate:
                    effects.Add(effectType, new Modifier_Effect_8());
                    break;
                case EffectType.Dodge_Add:
                    effects.Add(effectType, new Modifier_Effect_9());
                    break;
                case EffectType.Critical_Add:
                    effects.Add(effectType, new Modifier_Effect_10());
                    break;
                case EffectType.Cure_Add:
                    effects.Add(effectType, new Modifier_Effect_11());
                    break;
                case EffectType.Life_Steal_Add:
                    effects.Add(effectType, new Modifier_Effect_12());
                    break;
                case EffectType.Guard_Add:
                    effects.Add(effectType, new Modifier_Effect_13());
                    break;
       
                case EffectType.Skill_CD:
                    effects.Add(effectType, new Modifier_Effect_15());
                    break;
                case EffectType.Damage_Reduce:
                    effects.Add(effectType, new Modifier_Effect_16());
                    break;
                case EffectType.Rotate_Speed:
                    effects.Add(effectType, new Modifier_Effect_17());
                    break;
                case EffectType.Rotate_Speed_Add:
                    effects.Add(effectType, new Modifier_Effect_18());
                    break;
                case EffectType.Rotate_Speed_Del:
                    effects.Add(effectType, new Modifier_Effect_19());
                    break;
                case EffectType.Invincible:
                    effects.Add(effectType, new Modifier_Effect_101());
                    break;
                case EffectType.Stun:
                    effects.Add(effectType, new Modifier_Effect_102());
                    break;
                case EffectType.ImmuneIntterrupt:
                    effects.Add(effectType, new Modifier_Effect_103());
                    break;
                case EffectType.Intterrupt:
                    effects.Add(effectType, new Modifier_Effect_104());
                    break;
                case EffectType.ImmuneHitMotion:
                    effects.Add(effectType, new Modifier_Effect_105());
                    break;
                case EffectType.ImmuneStun:
                    effects.Add(effectType, new Modifier_Effect_106());
                    break;
                case EffectType.ImmuneDeBuff:
                    effects.Add(effectType, new Modifier_Effect_107());
                    break;
                case EffectType.First_Weapon:
                    effects.Add(effectType, new Modifier_Effect_701());
                    break;
                
                case EffectType.Weapon_Rate:
                    effects.Add(effectType, new Modifier_Effect_702());
                    break;
                    
                case EffectType.Fx_Effect:
                    effects.Add(effectType, new FX_Effect_3000());
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// For an unmapped type it logs a message and then the dictionary indexer throws
    /// KeyNotFoundException, so a config naming such a type fails when that effect first runs.
    /// </summary>
    public static BaseEffect GetExecutorByType(EffectType effectType){
        if(!effects.ContainsKey(effectType)){
            AppLog.Log("catch you");
        }
        return effects[effectType];
    }

    /// <summary>
    /// Runs the skill's pre-cast effect ids, resolved through GetEffectConfigById, in list order
    /// against the target, then shows damage unless the skill is passive; an empty list still shows
    /// damage.
    /// </summary>
    public static void ExecuteSkillPreCast(BaseEntity source, BaseEntity target,SkillInfo skill){
        for(int i =0;i<skill.skillConfig.PreCastEffects.Count;i++){
            string id = skill.skillConfig.PreCastEffects[i];
            EffectConfig effConfig = skill.GetEffectConfigById(id);
            if(effConfig.Type != EffectType.Only_Show){
                BaseEffect baseEffect = GetExecutorByType(effConfig.Type);
                baseEffect.ExecuteSkill(source,target,skill,effConfig);
            }
        }
        
        if(skill.skillConfig.CastType != CastType.PASSIVE){
            ShowDamage(source);
        }
    }

    /// <summary>
    /// Effects holds several groups of effect ids and index chooses which group runs, 0 by default;
    /// the other groups are untouched, and an index outside the list throws.
    /// </summary>
    public static void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill,int index = 0)
    {
        for(int i = 0;i<skill.skillConfig.Effects[index].Count;i++){
            string id = skill.skillConfig.Effects[index][i];
            EffectConfig effConfig = skill.GetEffectConfigById(id);
            if(effConfig.Type != EffectType.Only_Show){
                BaseEffect baseEffect = GetExecutorByType(effConfig.Type);
                baseEffect.ExecuteSkill(source,target,skill,effConfig);
            }
        }
        
        if(skill.skillConfig.CastType != CastType.PASSIVE){
            ShowDamage(source);
        }
    }

    /// <summary>
    /// 移除已有技能。
    /// </summary>
    public static void ExecuteRemoveSkill(BaseEntity source, SkillInfo skill){
        // Unlike ExecuteSkill this walks every group, so removal covers every effect the skill
        // lists; handlers get only the source, and no damage is shown.
        for(int i = 0;i<skill.skillConfig.Effects.Count;i++){
            for(int j = 0;j<skill.skillConfig.Effects[i].Count;j++){
                string id = skill.skillConfig.Effects[i][j];
                EffectConfig effConfig = skill.GetEffectConfigById(id);
                if(effConfig.Type != EffectType.Only_Show){
                    BaseEffect baseEffect = GetExecutorByType(effConfig.Type);
                    baseEffect.RemoveSkill(source,skill,effConfig);
                }
            }
        }
    }

    /// <summary>
    /// Same loop as ExecuteBuff without the trailing ShowDamage; each handler receives the skill
    /// stored in the BuffInfo rather than a separate skill argument.
    /// </summary>
    public static void ExecuteBuffAddEffect(BaseEntity source, BaseEntity target, BuffInfo buffInfo){
        for (int i = 0; i < buffInfo.effectConfig.Count; i++)
        {
            EffectConfig effConfig = buffInfo.effectConfig[i];
            if(effConfig.Type != EffectType.Only_Show){
                BaseEffect baseEffect = GetExecutorByType(effConfig.Type);
                baseEffect.ExecuteBuff(source,target,buffInfo.skill,effConfig);
            }
        }
    }

    /// <summary>
    /// Applies every non-display effect of the buff, then shows the source's damage once, even when
    /// the buff has no effects.
    /// </summary>
    public static void ExecuteBuff(BaseEntity source, BaseEntity target, BuffInfo buffInfo)
    {
        for (int i = 0; i < buffInfo.effectConfig.Count; i++)
        {
            EffectConfig effConfig = buffInfo.effectConfig[i];
            if(effConfig.Type != EffectType.Only_Show){
                BaseEffect baseEffect = GetExecutorByType(effConfig.Type);
                baseEffect.ExecuteBuff(source,target,buffInfo.skill,effConfig);
            }
        }
        ShowDamage(source);
    }

    /// <summary>
    /// RemoveBuff is handed the source stored in the BuffInfo, not the holder that the target test
    /// below uses on both sides.
    /// </summary>
    public static void ExecuteRemoveBuff(BaseEntity target, BuffInfo buffInfo){
        for (int i = 0; i < buffInfo.effectConfig.Count; i++)
        {
            EffectConfig effConfig = buffInfo.effectConfig[i];
            if(effConfig.Type != EffectType.Only_Show){
                BaseEffect baseEffect = GetExecutorByType(effConfig.Type);
                //与加入时(BuffComponent.AddBuff)一样以持有者为来源判断目标, 没加上的效果不移除
                if(baseEffect.ValidTarget(target,target,effConfig)){
                    baseEffect.RemoveBuff(buffInfo.source,target,buffInfo.skill,effConfig);
                }
            }
        }
    }

    /// <summary>
    /// Applies the source's own buffs whose config Occasion equals the given time, with the source
    /// as caster and the given entity as target. Example: with three buffs of which one matches,
    /// that buff's effects run once and ShowDamage runs three times; with no buffs it never runs.
    /// </summary>
    public static void ExecuteBulletBuffs(BaseEntity source,BaseEntity target,ExecuteTime Occasion){
        BuffComponent buffComponent = source.GetComponent<BuffComponent>();
        for(int i = 0;i<buffComponent.buffs.Count;i++){
            BuffInfo info = buffComponent.buffs[i];
            // The Occasion filter sits on the buff config, so all effects of one buff fire
            // together or not at all.
            if(info.config.Occasion == Occasion){
                for(int j = 0;j<info.effectConfig.Count;j++){
                    EffectConfig effConfig = info.effectConfig[j];
                    if(effConfig.Type != EffectType.Only_Show){
                        BaseEffect baseEffect = GetExecutorByType(effConfig.Type);
                        baseEffect.ExecuteBuff(source,target,info.skill,effConfig);
                    }
                }
            }
            ShowDamage(source);
        }
    }

    /// <summary>
    /// The source must carry a DamageComponent, since the result of GetComponent is used directly.
    /// </summary>
    private static void ShowDamage(BaseEntity source){
        DamageComponent damageComponent = source.GetComponent<DamageComponent>();
        damageComponent.ShowDamage();
    }

}
