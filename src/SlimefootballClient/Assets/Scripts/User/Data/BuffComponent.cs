/*
 * Keeps the buffs on one entity and drives their lifecycle. AddBuff runs add-time effects and
 * records the buff. frameUpdate counts down periodic intervals and remaining time. RemoveBuff
 * reverses add-time effects, fires disappear-time effects and ends the buff's effect entity.
 * Periodic, revive and disappear executions find their targets through FindEntitys, which fills
 * the shared buffTargets list that ExecuteBuff clears first. Changes are announced with ADD_BUFF
 * and REMOVE_BUFF, and the bulk removals commit after each single removal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BuffComponent : IData, IComp
{
    public List<BuffInfo> buffs = new List<BuffInfo>();

    public const string ADD_BUFF = "add-buff";
    public const string REMOVE_BUFF = "remove-buff";

    /// <summary>
    /// Scratch list reused every frame, so that expired buffs are removed after the scan over buffs
    /// rather than during it.
    /// </summary>
    List<BuffInfo> toRemoveBuffs = new List<BuffInfo>();

    /// <summary>
    /// Add-time effects run before the buff joins the list and before the ADD_BUFF event fires.
    /// </summary>
    public void AddBuff(BuffInfo buff)
    {
        if (buff.config.Occasion == ExecuteTime.ADD)
        {
            SkillExecutor.ExecuteBuffAddEffect(buff.target, buff.target, buff);
        }
        buffs.Add(buff);
        changeProperty(ADD_BUFF, buff);
    }

    internal void RemoveAllBuffBySkill(SkillInfo skill)
    {
        // The loop runs backwards because RemoveBuff shrinks buffs; a forward loop would skip the
        // element that follows each removal.
        for (int i = buffs.Count - 1; i >= 0; i--)
        {
            if (buffs[i].skill == skill)
            {
                RemoveBuff(buffs[i]);
            }
        }
    }

    public void RemoveBuff(BuffInfo buff)
    {
        if (buff.config.Occasion == ExecuteTime.ADD)
        {
            SkillExecutor.ExecuteRemoveBuff(buff.target, buff);
        }
        ExecuteDisappearsBuff(buff);
        buffs.Remove(buff);
        changeProperty(REMOVE_BUFF, buff);


        //移除BUFF的特效
        var fxEnty = buff.source.GetComponent<FxComponent>().GetFxEntityBy(buff.source, buff.target, buff.skill);
        // The effect entity is looked up by source, target and skill rather than by the buff
        // itself; if no entity is found, nothing more is done.
        if (fxEnty != null)
        {
            fxEnty.lifeTime = 0;
            fxEnty.die();
        }
    }

    /// <summary>
    /// Matches on config ID alone, whatever skill added the buff, and returns the first match or
    /// null.
    /// </summary>
    public BuffInfo getBuffById(string buffId)
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].config.ID == buffId)
            {
                return buffs[i];
            }
        }
        return null;
    }

    public bool HasBuffBySkill(SkillInfo skill, string buffId)
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].skill == skill && buffs[i].config.ID == buffId)
            {
                return true;
            }
        }
        return false;
    }

    public BuffInfo GetBuffBySkillAndType(SkillInfo skill, BuffEffectType buffEffectType)
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].skill == skill && buffs[i].config.EffectType == buffEffectType)
            {
                return buffs[i];
            }
        }
        return null;
    }

    public void frameUpdate(float delta)
    {
        toRemoveBuffs.Clear();
        for (int i = 0; i < buffs.Count; i++)
        {
            var buff = buffs[i];
            if (buff.config.Occasion == ExecuteTime.TIME)
            {
                // A periodic buff fires at most once per frame and carries any overshoot forward.
                // With an interval of 0.5 and a delta of 0.3, the interval drops to 0.2; the next
                // frame takes it to -0.1, which fires and resets it to 0.4.
                buff.interval -= delta;
                if (buff.interval <= 0)
                {
                    ExecuteBuff(buff);
                    buff.interval += buff.config.Interval;
                }
            }
            // Remaining time counts down for every buff, periodic or not.
            buff.time -= delta;

            
            if (buff.time <= 0)
            {
                toRemoveBuffs.Add(buff);
            }
        }

        for (int i = 0; i < toRemoveBuffs.Count; i++)
        {
            RemoveBuff(toRemoveBuffs[i]);
            commit();
        }
    }

    internal void RemoveAllBuff()
    {
        for (int i = buffs.Count - 1; i >= 0; i--)
        {
            RemoveBuff(buffs[i]);
            commit();
        }
    }

    public void secondUpdate()
    {

    }

    void ExecuteDisappearsBuff(BuffInfo buff)
    {
        if (buff.config.Occasion == ExecuteTime.DISAPPEARS)
        {
            ExecuteBuff(buff);
        }
    }

    void ExecuteBuff(BuffInfo buff)
    {
        // The list is shared between calls, so it is cleared before each search fills it.
        buffTargets.Clear();

        FindEntitys(buff);

        if (buffTargets.Count > 0)
        {
            buffTargets.ForEach(target =>
            {
                SkillExecutor.ExecuteBuff(buff.target, target, buff);
                target.GetComponent<DamageComponent>().ShowDamage();
            });
        }
        else
        {
            // When no entity is found, the effects still run once with a null target.
            SkillExecutor.ExecuteBuff(buff.target, null, buff);
        }
    }

    List<BaseEntity> buffTargets = new List<BaseEntity>();
    public void FindEntitys(BuffInfo buff)
    {
        var searchConfing = buff.skill.GetSearchConfigById(buff.config.SearchRule);
        if (searchConfing != null && searchConfing.Type == FindRangeType.FrontSector)
        {
            FindFrontSectorEntity(searchConfing, buff);
        }
        else if (searchConfing != null && searchConfing.Type == FindRangeType.Rect)
        {
            FindRectRangeEntity(searchConfing, buff);
        }
        else
        {
            // When there is no search rule, or the rule is of another type, the buff's own target
            // is the only target.
            buffTargets.Add(buff.target);
        }
    }

    FrontSectorInfo frontSectorInfo = new FrontSectorInfo();
    private void FindFrontSectorEntity(SearchConfig searchConfig, BuffInfo buffInfo)
    {
        var battleEntityComponent = buffInfo.target.GetComponent<BattleEntityComponent>();
        var moveComponent = buffInfo.target.GetComponent<MoveComponent>();

        // The sector is centred on the buff's target, faces its forward direction, and takes its
        // range and angle from the skill's current level.
        frontSectorInfo.SetData(moveComponent.pos, searchConfig.GetRange(buffInfo.skill.level), moveComponent.forward, searchConfig.GetAngle(buffInfo.skill.level));

        buffTargets.AddRange(battleEntityComponent.GetRangeEntity(frontSectorInfo.IsInRange));
    }

    RectRangeInfo rectRangeInfo = new RectRangeInfo();
    private void FindRectRangeEntity(SearchConfig searchConfig, BuffInfo buffInfo)
    {
        var battleEntityComponent = buffInfo.target.GetComponent<BattleEntityComponent>();
        var scaleCompent = buffInfo.target.GetComponent<ScaleCompent>();
        var moveComponent = buffInfo.target.GetComponent<MoveComponent>();

        rectRangeInfo.SetData(scaleCompent, moveComponent.forward, searchConfig.GetRange(buffInfo.skill.level));

        buffTargets.AddRange(battleEntityComponent.GetRangeEntity(rectRangeInfo.IsInRange));

        // Also draws the rectangle through the source's MoveComponent and commits it.
        buffInfo.source.GetComponent<MoveComponent>().ShowRange(new IIndicateInfo[] { rectRangeInfo });

        buffInfo.source.GetComponent<MoveComponent>().commit();
    }

    internal void revive()
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            var buff = buffs[i];
            if (buff.config.Occasion == ExecuteTime.REVIVE)
            {
                ExecuteBuff(buff);
            }
        }
    }

    internal void CleanDedBuff()
    {
        for (int i = buffs.Count - 1; i >= 0; i--)
        {
            var buff = buffs[i];

            // Bit 2 of DelOccasion marks removal here: 3 & 2 = 2 removes the buff, while 1 & 2 = 0
            // keeps it. commit runs on every pass.
            if (((int)buff.config.DelOccasion & 2) > 0)
            {
                RemoveBuff(buff);
            }
            commit();
        }
    }
}
