/// <summary>
/// 技能释放方式
/// </summary>
public enum SkillType
{
    normal = 1,        //普通
    moment = 2,        //瞬发
    charge = 3,        //蓄力
    charge_kepp = 4,   //蓄力后持续
    keep = 5,          //持续
    battle = 6,        //战斗技能(仓库展示)
    desc = 7,          //描述技能(仓库展示)
}
