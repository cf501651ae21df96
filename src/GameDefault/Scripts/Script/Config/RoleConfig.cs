/*
 * Serializable role definition: display text and Body, Head and Icon resource names, a CareerType,
 * an UnlockCondition list with ConditionValue, Vedio and Diamond integers, Quality, BPFactor,
 * Skills with SkillLevels, and a float r.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RoleConfig
{
    public int ID;
    public string Name;
    public string Desc;
    public string Way;
    public string Body;
    public string Head;
    public string Icon;
    public CareerType Career;
    public List<int> UnlockCondition;
    public int ConditionValue;
    public int Vedio;
    public int Diamond;
    public int Quality;
    public int BPFactor;
    public List<string> Skills;
    public List<int> SkillLevels;
    public float r;
}
