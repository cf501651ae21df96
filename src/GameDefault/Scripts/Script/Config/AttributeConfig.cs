/*
 * Serializable row tying an ID to a skill name, a level and an integer Range list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class AttributeConfig
{
    public int ID;
    public string Skill;
    public int Level;
    public List<int> Range;
}
