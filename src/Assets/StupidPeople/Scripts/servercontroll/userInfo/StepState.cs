/// <summary>
/// 引导步骤的状态(stepInfo.guideState, 代码中没有取值)
/// </summary>
public enum StepState
{
}
