/*
 * Keeps the boss-damage leaderboard. InitData fills an array with every non-boss player's
 * statistic component and ranks them 1..n in list order. ChangeRank, called after a player's
 * BossDamage grows, bubbles that entry upward. Each entry's Rank always equals its array index +
 * 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageStatisticComponent : IData, IComp
{
    
    public DamageStatisticSelementComponent[] damageStatistic;
    
    public void InitData(List<BattleEntity> players, BattleEntity boss)
    {
        //boss防止到最后
        damageStatistic = new DamageStatisticSelementComponent[players.Count - 1];
        int index = 0;
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i] != boss)
            {
                damageStatistic[index] = players[i].GetComponent<DamageStatisticSelementComponent>();
                damageStatistic[index].Rank = index + 1;
                damageStatistic[index].nick = players[i].nick;
                index++;
            }
        }
    }

    public const string RANK_CHANGE = "rank-change";

    /// <summary>
    /// Compares the entry with each slot above it and swaps while its damage is strictly greater,
    /// stopping at the first slot that is not lower. Reading Rank - 1 again after each swap follows
    /// the moving entry. For example, damages 50, 30, 20 with the third rising to 40 swap once, and
    /// that entry becomes rank 2. Entries only move up, and ties keep their order.
    /// </summary>
    public void ChangeRank(DamageStatisticSelementComponent selementComponent)
    {
        //对高伤害的进行排序
        for (int i = selementComponent.Rank - 2; i >= 0; i--)
        {
            //最多向上爬一次，如果比本身高不需要下降
            if (damageStatistic[selementComponent.Rank - 1].BossDamage > damageStatistic[i].BossDamage)
            {
                //交换
                int nowRankIndex = selementComponent.Rank - 1;
                int upRankIndex = i;
                DamageStatisticSelementComponent temp = damageStatistic[nowRankIndex];
                damageStatistic[nowRankIndex] = damageStatistic[upRankIndex];
                damageStatistic[upRankIndex] = temp;
                damageStatistic[nowRankIndex].Rank = nowRankIndex + 1;
                damageStatistic[upRankIndex].Rank = upRankIndex + 1;
            }
            else
            {
                break;
            }
        }

        changeProperty(RANK_CHANGE);
    }
}
