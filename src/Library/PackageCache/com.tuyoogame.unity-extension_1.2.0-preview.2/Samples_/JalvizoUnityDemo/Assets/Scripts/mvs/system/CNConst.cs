/*
 * Fixed message strings; the name-change mediator shows CN_100, CN_101, CN_102 and CN_104.
 */
using UnityEngine;

public class CNConst
{
    public const string CN_100 = "取名不符合要求";

    public const string CN_101 = "名字已被占用";

    public const string CN_102 = "改名成功";
    public const string CN_103 = "改名失败";

    public const string CN_104 = "请输入3到20个字符的名字";
}
