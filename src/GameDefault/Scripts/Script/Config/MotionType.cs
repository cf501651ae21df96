/// <summary>
/// 武器的持枪动作编号, 原样写进 Animator 的整型参数 "MotionType"。
/// 配置里给的是数字, 代码不点名任何值; default(MotionType) 表示没有动作。
/// </summary>
public enum MotionType
{
}
