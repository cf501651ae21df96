/// <summary>
/// 技能效果类型。数值就是效果类的编号(Modifier_Effect_1, Damage_Effect_501 ...),
/// SkillExecutor 用 Enum.GetValues 遍历建立效果表, 所以每个值只有一个名字。
/// </summary>
public enum EffectType
{
    Only_Show = 0,          //只做表现, 不执行

    //属性修改 Modifier_Effect_1..19
    Attack_Add = 1,
    Attack_Rate = 2,
    Attack_Speed = 3,
    Attack_Speed_Rate = 4,
    Move_Speed = 5,
    Move_Speed_Rate = 6,
    Max_Hp_Add = 7,
    Max_Hp_Add_Rate = 8,
    Dodge_Add = 9,
    Critical_Add = 10,
    Cure_Add = 11,
    Life_Steal_Add = 12,
    Guard_Add = 13,
    Skill_CD = 15,
    Damage_Reduce = 16,
    Rotate_Speed = 17,
    Rotate_Speed_Add = 18,
    Rotate_Speed_Del = 19,

    //状态 Modifier_Effect_101..107
    Invincible = 101,
    Stun = 102,
    ImmuneIntterrupt = 103,
    Intterrupt = 104,
    ImmuneHitMotion = 105,
    ImmuneStun = 106,
    ImmuneDeBuff = 107,

    //位移 Move_Effect_201..202
    Hit_Back_Move = 201,
    Hero_Compel_Move = 202,

    //发射 Emitter_Effect_301..307
    Direct_Bullet = 301,
    Pos_Self_Bullet = 302,
    Direction_Bullet = 303,
    Pos_Fall_Bullet = 304,
    Extended_Bullet = 305,
    Random_Pos_Fall_Bullet = 306,
    Curve_Bullet = 307,

    //伤害 Damage_Effect_501..504
    Attribute_Damage = 501,
    Effect_Damage = 502,
    Hp_Recover = 503,
    Hp_Recover_Rate = 504,

    //动作 Action_Effect_601
    Motion_Effect = 601,

    //武器 Modifier_Effect_701..702
    First_Weapon = 701,
    Weapon_Rate = 702,

    //buff Modifier_Effect_1000..1002
    Add_Buff = 1000,
    Search_To_Add_Buff = 1001,
    Add_Level_Buff = 1002,

    //特效 FX_Effect_3000
    Fx_Effect = 3000,
}
