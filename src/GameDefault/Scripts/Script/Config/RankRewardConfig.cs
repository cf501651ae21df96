/*
 * Serializable reward row for one RankType, CareerType and Rank, with Rewards and Nums integer
 * lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RankRewardConfig
{
    public int ID;
    public RankType Type;
    public CareerType Career;
    public int Rank;
    public List<int> Rewards;
    public List<int> Nums;
}
