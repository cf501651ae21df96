/*
 * Holds process-wide static settings: server endpoints, game identifiers, OS type, language,
 * channel platform, a GM flag and notch and banner heights. The fields are mutable statics, so any
 * code can overwrite them at runtime and every reader sees the change.
 */
using UnityEngine;

public class Config
{
    public static string API_URL = "https://api.gameservice.example/";
    public static string GAME = "ldwz";
    public static int GAME_ID = 160;
    public static string token = "YOUR_TOKEN";
    public static string OS_TYPE = "android";
    public static string device = "";
    public static string CPS_URL = "https://jk.gameservice.example/";
    public static string CPS_KEY = "YOUR_CPS_KEY";
    public static string sbh;
    public static LanguageType LanguageType = LanguageType.zh_cn;
    public static float NotchHeight = 0.0f;
    public static float BannerHeight = 0.0f;
    public static ChannelPlatform channelPlatform = ChannelPlatform.DEFAULT;
    public static bool openGm = false;
}
