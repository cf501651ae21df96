/*
 * Serializable level row: an Exp value plus LevelReward, LevelRewardNums, VedioRewards and
 * VedioRewardNums lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class PlayerExpConfig
{
    public int ID;
    public int Exp;
    public List<int> LevelReward;
    public List<int> LevelRewardNums;
    public List<int> VedioRewards;
    public List<int> VedioRewardNums;
}
