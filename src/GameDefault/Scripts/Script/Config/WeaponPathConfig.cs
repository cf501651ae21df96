/*
 * Serializable row giving an integer id a description, a url and a bulletUrl string.
 */
using System;

[Serializable]
public class WeaponPathConfig
{
    public int id;
    public string des;
    public string url;
    public string bulletUrl;
}
