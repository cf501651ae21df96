/*
 * Serializable lottery entry: an item and count, with IWeight implemented over a private weight
 * field.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class LotteryConfig
{
    public int ID;
    public int ItemId;
    public int ItemNum;
    int weight;
    public int Weight { get=>weight; set => weight = value; }
}
