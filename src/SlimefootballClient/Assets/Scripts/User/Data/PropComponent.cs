/*
 * Stores near-death items, merged by ID, and consumes them: useNearDeathItem applies each item to
 * an entity and removes one unit of it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PropComponent : IData, IComp
{
    public List<ItemInfo> nearDeathItem = new List<ItemInfo>();

    /// <summary>
    /// When an item with the same ID is already stored, only its count is added to that entry and
    /// the passed object is not kept.
    /// </summary>
    public void AddNearDeathItem(ItemInfo item)
    {
        var target = getNearDeathById(item.ID);
        if (target == null)
        {
            nearDeathItem.Add(item);
        }
        else
        {
            target.count += item.count;
        }
    }

    internal void RemoveNearDeathItem(int itemId, int count)
    {
        // The scan stops after the first entry that drops to zero or below and is removed; an
        // entry left with a positive count does not stop it.
        for (int i = nearDeathItem.Count - 1; i >= 0; i--)
        {
            if (nearDeathItem[i].ID == itemId)
            {
                nearDeathItem[i].count -= count;
                if (nearDeathItem[i].count <= 0)
                {
                    nearDeathItem.RemoveAt(i);
                    return;
                }
            }
        }
    }

    public ItemInfo getNearDeathById(int itemId)
    {
        for (int i = nearDeathItem.Count - 1; i >= 0; i--)
        {
            if (nearDeathItem[i].ID == itemId)
            {
                return nearDeathItem[i];
            }
        }
        return null;
    }


    public void useNearDeathItem(BattleEntity target)
    {
        // The loop walks backwards so that removing the current entry does not shift the entries
        // still to visit.
        for (int i = nearDeathItem.Count -1; i >= 0; i--)
        {
            if (nearDeathItem[i].ID == (int)ItemEnum.复活药水)
            {
                // The revive item sets hp to the result of Utils.CountRoundRandom(1, 6) and
                // commits it before the item's skills are queued.
                target.GetComponent<CurrentAttributeComponent>().hp = Utils.CountRoundRandom(1, 6);
                target.GetComponent<CurrentAttributeComponent>().commit();
            }

            SkillComponent skillComponent = nearDeathItem[i].GetComponent<SkillComponent>();

            for (int j = 0; j < skillComponent.skills.Count; j++)
            {
                AddOrder(target, skillComponent.skills[j]);
            }

            RemoveNearDeathItem(nearDeathItem[i].ID, 1);
        }
    }

    private void AddOrder(BattleEntity target, SkillInfo skill)
    {
        // Reuses the entity's InstantOrder, clearing it before the skill is set.
        InstantOrder order = target.GetOrder<InstantOrder>();
        order.clear();
        order.skill = skill;
        target.AddAction(order);
    }
}
