/// <summary>
/// 任务分类
/// </summary>
public enum TaskType
{
    Normal = 1,  //每日任务
    Active = 2,  //活跃度奖励
}
