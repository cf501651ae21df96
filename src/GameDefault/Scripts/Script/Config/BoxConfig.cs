/*
 * Serializable box entry with ID, level range, item and quality fields; it implements IWeight by
 * exposing the private weight field through the Weight property.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class BoxConfig : IWeight
{
    public int ID;
    public int BoxID;
    public List<int> LevelRange;
    public string Name;
    public int ItemId;
    public int ItemNum;
    public int Level;
    public int Quality;
    int weight;
    public int Weight { get => weight; set => weight = value; }
}
