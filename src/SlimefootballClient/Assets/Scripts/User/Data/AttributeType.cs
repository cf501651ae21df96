/// <summary>
/// 属性编号, 即 BaseFloatAttribute.icon, 语言表 key 为 "Attri_" + 编号。
/// 5(攻速) 和 7(移速) 不在属性列表里直接显示。
/// </summary>
public enum AttributeType
{
    MAX_HP = 1,
    MAX_HP_RATE = 2,
    ATTACK = 3,
    ATTACK_RATE = 4,
    ATTACK_SPEED = 5,
    ATTACK_SPEED_RATE = 6,
    MOVE_SPEED = 7,
    MOVE_SPEED_RATE = 8,
    CRITICAL = 9,
    CRITICAL_DAMAGE = 10,
    DODGE = 11,
    GUARD = 12,
    CURE = 13,
    LIFE_STEAL = 14,
    DAMAGE_ADD = 15,
    THORNS = 16,
    DAMAGE_REDUCE = 17,
    ROTATE_SPEED = 18,
    ROTATE_SPEED_RATE = 19,
}
