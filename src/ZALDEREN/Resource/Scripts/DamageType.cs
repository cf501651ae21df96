/// <summary>
/// 伤害飘字/统计的类型
/// </summary>
public enum DamageType
{
    DAMAGE = 1,      //普通伤害
    CRITICAL = 2,    //暴击
    CURE = 3,        //治疗
    POISION = 4,     //持续伤害
    Invincible = 5,  //无敌
    Thorns = 6,      //反伤
    LifeSteal = 7,   //吸血
    Dodge = 8,       //闪避
    GAUARD = 9,      //格挡
}
