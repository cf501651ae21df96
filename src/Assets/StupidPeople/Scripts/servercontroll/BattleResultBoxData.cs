/*
 * Tracks experience toward a series of result boxes, with index picking the current box. Every
 * getter and addExp works on boxList[index], so index must stay within the list. Reset sets every
 * box's exp to zero and index back to 0, but keeps maxExp and ItemID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BattleresultboxInfo : IData
{
    public int ID; //箱子ID
    public int exp;//经验
    public int maxExp;//最大经验
    public int ItemID;//物品ID
}

[Serializable]
public class BattleResultBoxData : IData
{

    //每个box的数据
    public List<BattleresultboxInfo> boxList = new List<BattleresultboxInfo>();
    //箱子进度
    public int index = 0;
    internal void Reset()
    {
        index = 0;
        int length = boxList.Count;
        for(int i =0; i< length;i++)
        {
            boxList[i].exp = 0; ;
        }
    }

    public int GetMax()
    {
        return boxList[index].maxExp;
    }

    public int GetItemId()
    {
        return boxList[index].ItemID;
    }

    public int GetValue()
    {
        return boxList[index].exp;
    }

    internal void addExp(int exp)
    {
        boxList[index].exp += exp;
    }

    

    internal void ResetCurrent()
    {
        boxList[index].exp = 0;
    }
}
