/*
 * Names for background music, battle results, sound effects and one event, held as constants so
 * every caller passes an identical string; changing a value changes the key that callers send.
 */
using UnityEngine;



public class SoundDefine
{
    //背景音乐
    public const string Music_Bg                    = "BGM";
    public const string Battle_Bg                   = "battle";
    public const string Battle_Win                  = "win";
    public const string Battle_Lose                 = "fail";
    //点击
    public const string SFX_UI_Click                = "click";
    public const string SFX_BoxHit                  = "box_hit";
    public const string SFX_Dead                    = "death";
    public const string SFX_Level_Up                = "levelup";
    public const string SFX_Merge                   = "merge";
    public const string SFX_Reward                  = "reward";
    public const string SFX_Kill                    = "kill";
    //事件
    public const string START_AIR_DROP              = "StartAirDrop";

}
