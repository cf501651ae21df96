/*
 * Holds one player's boss-damage record: rank, nick and accumulated BossDamage. Rank and
 * BossDamage call changeProperty only when the value actually changes. SortByBossDamage returns a
 * copy of a list of entities ordered by this record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DamageStatisticSelementComponent : IData, IComp
{

    public const string BOSS_DAMAGE_CHANG = "boss-damage-chang";
    
    private int rank;
    public string nick;
    private float bossDamage;

    public int Rank
    {
        get => rank;
        set
        {
            if (rank != value)
            {
                rank = value;
                changeProperty(RANK_CHANGE);
            }
        }
    }

    public const string RANK_CHANGE = "rank-change";

    public float BossDamage
    {
        get => bossDamage;
        set
        {
            if (bossDamage != value)
            {
                bossDamage = value;
                changeProperty(BOSS_DAMAGE_CHANG);
            }
        }
    }

    /// <summary>
    /// Sorts a new list, so soureceList keeps its order. The order is ascending, lowest damage
    /// first.
    /// </summary>
    public static List<BattleEntity> SortByBossDamage(List<BattleEntity> soureceList)
    {
        List<BattleEntity> newList = new List<BattleEntity>();
        newList.AddRange(soureceList);
        newList.Sort(delegate(BattleEntity a, BattleEntity b)
        {
            return (int)(a.GetComponent<DamageStatisticSelementComponent>().bossDamage
                       - b.GetComponent<DamageStatisticSelementComponent>().bossDamage);
        });
        return newList;
    }
}
