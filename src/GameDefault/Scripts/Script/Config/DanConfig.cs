/*
 * Serializable row for one Dan entry: name, icon, star count, plus item, count, skill and skill
 * level lists.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class DanConfig
{
    public int ID;
    public string Name;
    public string Icon;
    public int Star;
    public List<int> Items;
    public List<int> Nums;
    public List<string> Skills;
    public List<int> SkillLevels;
}
