/// <summary>
/// 行为树节点的运行结果
/// </summary>
public static class BTRunningStatus
{
    //执行中
    public const int Executing = 0;
    //执行完毕
    public const int Completed = 1;
    //被打断，转移到别的节点
    public const int Transition = 2;

    /// <summary>
    /// Completed, Transition and any other value except Executing (0) all count as finished.
    /// </summary>
    public static bool IsFinished(int runningStatus)
    {
        return runningStatus != Executing;
    }
}
