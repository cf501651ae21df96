/*
 * Serializable pair of an integer ID and an integer Value.
 */
using UnityEngine;
using System;

[Serializable]
public class GameConfig
{
    public int ID;
    public int Value;
}
