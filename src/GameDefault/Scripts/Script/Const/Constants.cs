/*
 * Shared game constants: numeric limits and item IDs, fixed strings, and two static fields,
 * Canvas_Far and RankName, where RankName holds twelve rank titles indexed 0 to 11.
 */
using UnityEngine;


public class Constants
{
    public const int LimitTime = 1800;

    public const int WoodTime = 36000;

    public const string Str_Zero = "0";
    public const string Str_Null = "null";
    public const string Str_Empty = "";

    public static Vector3 Canvas_Far = new Vector3(0, -10000, 0);

    public static string[] RankName = new string[] { "黑铁", "青铜", "白银", "黄金", "铂金", "钻石", "星耀", "大师", "最强王者", "荣耀王者", "国服最强", "传奇",};

    public const int UserMaxLevel = 40;

    public const int Knife_ID = 11001;
    //泛雷霆ID
    public const int FanGun_ID = 11009;

    public const string NoAdTip = "运气爆棚！免除本次广告~";
}
