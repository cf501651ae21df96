/*
 * Serializable trial entry whose id, career, type and weight are private fields exposed as
 * properties; the ItemType property is an int backed by the type field, and Weight satisfies
 * IWeight.
 */
using System;

[Serializable]
public class TrialConfig : IWeight
{
    int id;
    private ItemType propType1;
    private int propId1;
    int weight;
    int career;
    int type;

    public int Career { get => career; set => career = value; }
    public int Id { get => id; set => id = value; }
    public int ItemType { get => type; set => type = value; }
    public int Weight { get => weight; set => weight = value; }
}
