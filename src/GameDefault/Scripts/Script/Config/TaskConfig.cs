/*
 * Serializable task definition: a TaskType, a TaskConditionType list beside ConditionParams and
 * ConditionValues integer lists, reward and Vedio reward lists with counts, and a VedioCount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class TaskConfig
{
    public int ID;
    public string Name;
    public TaskType Type;
    public List<TaskConditionType> Conditions;
    public List<int> ConditionParams;
    public List<int> ConditionValues;
    public List<int> Rewards;//完成奖励
    public List<int> RewardNums;
    public List<int> VedioRewards;
    public List<int> VedioRewardNums;
    public int VedioCount;
}
