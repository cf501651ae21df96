using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// 武器皮肤，抽卡碎片配置
/// </summary>
[Serializable]
public class SkinConfig
{
    //ID Key 物品的真实ID，一般来说是跟武器表里的ID一致。
    public int ID;
    //Name 名字
    public string Name;
    //Icon 图标的资源
    public string Icon;
    //Res 模型资源
    public string Res;
    //Desc 武器的描述。
    public string Desc;
    //Type武器的种类。与普通的种类一致，分8类，需要与ID一致
    public WeaponType Type;
    //WayDesc此物品是怎么获得的
    public string WayDesc;
    //Quality品质（1-5）
    public int Quality;
    //PartId 武器部件ID
    public int PartId;
    //Fragment 合成碎片数量                      
    public int Fragment;
    //NeedLevel 突破等级（5，10，15）
    public int NeedLevel;
    //BPFactor 武器因子
    public int BPFactor;

    /// <summary>
    /// Skills and SkillLevels follow the same pairing as in RoleConfig and DanConfig; keep names
    /// identical to the columns.
    /// </summary>
    public List<string> Skills;

    public List<int> SkillLevels;

    //Way 获取方式（1：升级解锁；2：购买）
    public int Way;

}
