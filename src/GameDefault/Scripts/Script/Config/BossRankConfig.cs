/*
 * Serializable row holding a boss rank, an item ID and the Rewards and Nums integer lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class BossRankConfig
{
    public int ID;
    public int Rank;
    public int ItemId;
    public List<int> Rewards;
    public List<int> Nums;
}
