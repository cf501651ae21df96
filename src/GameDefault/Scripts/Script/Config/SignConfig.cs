/*
 * Serializable sign reward row in a Group: item and count lists, Vedio reward lists, a DeviceType
 * string, and two sets of tips, effect and icon names, the second set prefixed Signed.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class SignConfig
{
    public int ID;
    public int Group;
    public List<int> Items;
    public List<int> Nums;
    public List<int> VedioRewards;
    public List<int> VedioRewardNums;
    public string DeviceType;
    public string TipsBack; 
    public string Effect; 
    public string Icon;
    public string Tips;
    public string SignedTipsBack; 
    public string SignedEffect; 
    public string SignedIcon; 
    public string SignedTips; 
}
