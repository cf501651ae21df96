/*
 * Serializable pair of an integer ID and one Tips string.
 */
using System;

[Serializable]
public class TipsConfig
{
    public int ID;
    public string Tips;
}
