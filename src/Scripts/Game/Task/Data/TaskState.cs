/// <summary>
/// 任务状态, 存在 TaskInfo.state(int) 里, 列表按它升序排
/// </summary>
public enum TaskState
{
    UnCompleted = 0,  //未领取
    Rewarded = 1,     //已领取
}
