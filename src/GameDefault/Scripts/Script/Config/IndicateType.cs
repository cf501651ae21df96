/// <summary>
/// 技能的指示/选目标方式
/// </summary>
public enum IndicateType
{
    Self = 1,             //自身
    Enemy = 2,            //敌人
    Point = 3,            //地点
    Direction = 4,        //方向
    Auto_Near_Point = 5,  //最近的敌人所在点
    RandomEnemy = 6,      //随机敌人
}
