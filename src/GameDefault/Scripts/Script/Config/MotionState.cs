/// <summary>
/// 角色动作, 名字就是 Animator 的 trigger 名。
/// 值从 0 连续到 Skill3(最后一个), RoleItemMediator 按 0..Skill3 重置所有 trigger。
/// 会被 Enum.GetValues 遍历, 所以每个值只有一个名字。
/// </summary>
public enum MotionState
{
    None = 0,
    Idle = 1,
    Move = 2,
    Attack = 3,
    Hited = 4,
    Die = 5,
    Victory = 6,
    Gleeful = 7,
    Loss = 8,
    Skill3 = 9,
}
