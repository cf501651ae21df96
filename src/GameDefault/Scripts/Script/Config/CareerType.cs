/// <summary>
/// 职业。None(0) 是 GM 的"不指定职业"。
/// 会被 Enum.GetValues 遍历(排行榜按职业建表), 所以每个值只有一个名字。
/// </summary>
public enum CareerType
{
    None = 0,
    Warrior = 1,  //战士
    Wizard = 2,   //法师
    Archer = 3,   //射手
    Boss = 4,     //Boss(不进角色列表)
}
