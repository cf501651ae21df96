/// <summary>
/// 技能附带的角色行为(SkillAction)
/// </summary>
public enum ActionType
{
    HeroModolRotationAction = 1,           //模型绕 y 轴旋转
    HeroJumpAction = 2,                    //跳跃
    HeroCompelMoveAction = 3,              //强制位移
    HeroModolRollAction = 4,               //模型绕 x 轴翻滚
    HeroCompelMoveActionNotInterrupt = 5,  //不可打断的强制位移
}
