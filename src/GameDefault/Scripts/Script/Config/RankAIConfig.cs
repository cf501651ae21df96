/*
 * Serializable bot row keyed by ID and RankType, carrying InitParam and UpRange integer lists; it
 * implements IWeight through a private weight field exposed as Weight.
 */
using System.Collections.Generic;
using System;
/// <summary>
/// 机器人表
/// </summary>
[Serializable]
public class RankAIConfig : IWeight
{
    public int ID; //编号, 1~10 , 对应的名次是11~20名
    public RankType Type;       //类型。击杀[kill]，击杀助攻[killassist]，生存战斗[survive]，复活助攻[reviveassist]
    public List<int> InitParam;     //初始化参数
    public List<int> UpRange;       //数值范围

    int weight;
    public int Weight { get => weight; set => weight = value; }
}
