/*
 * Serializable map definition holding a radius, integer and float timing lists, air drop times,
 * skill names, a scene name, a type and a box number.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class MapConfig
{
    public int ID;
    public float Radius;
    public List<int> TimeSteps;
    public List<int> Durations;
    public List<float> Speeds;
    public List<int> AirDropTimes;
    public List<string> Skills;
    public string Scene;
    public int Type;
    public int Box;
}
