/// <summary>
/// 任务条件, UpdateTaskCmd 按它累计进度
/// </summary>
public enum TaskConditionType
{
    Daily_Login = 1,        //登录
    Daily_Battle_Win = 2,   //战斗胜利
    Daily_Total_Kill = 3,   //累计击杀
    Daily_Combo_Kill = 4,   //连杀
    Daily_Open_Box = 5,     //开箱
    Daily_New_Merge = 6,    //合成新武器
    Daily_Merge_Count = 7,  //合成次数
    Daily_Equip = 8,        //获得装备
    Daily_Active = 9,       //活跃度
}
