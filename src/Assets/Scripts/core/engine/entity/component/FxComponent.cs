/*
 * Holds the effects attached to an entity. addFx and removeFx change the list and pass the effect
 * to changeProperty, while addSFx and removeSFx change it without notifying. frameUpdate forwards
 * the frame delta to each effect in list order, and GetFxEntityBy looks an effect up by source,
 * target and skill.
 */
using System.Collections.Generic;
using UnityEngine;

public class FxComponent : IData, IComp
{
    public List<FxEntity> Fxes = new List<FxEntity>();

    public void addSFx(FxEntity cast)
    {
        Fxes.Add(cast);
    }

    public void removeSFx(FxEntity cast)
    {
        Fxes.Remove(cast);
    }

    public const string ADD_FX = "add-fx";

    public void addFx(FxEntity cast)
    {
        Fxes.Add(cast);
        changeProperty(ADD_FX, cast);
    }

    public const string REMOVE_FX = "remove-fx";

    public void removeFx(FxEntity cast)
    {
        Fxes.Remove(cast);
        changeProperty(REMOVE_FX, cast);
    }


    /// <summary>
    /// 根据来源、目标和技能获取技能特效信息
    /// </summary>
    public FxEntity GetFxEntityBy(BaseEntity source, BaseEntity target, SkillInfo skill)
    {
        // Compares by reference and returns the first match, or null when there is none.
        for (int i = 0; i < Fxes.Count; i++)
        {
            if (Fxes[i].source == source && Fxes[i].target == target && Fxes[i].skill == skill)
            {
                return Fxes[i];
            }
        }

        return null;
    }
    public void frameUpdate(float delta)
    {
        for (int i = 0; i < Fxes.Count; i++)
        {
            Fxes[i].frameUpdate(delta);
        }
    }

    public void secondUpdate()
    {
    }
}
