/// <summary>
/// 特效/弹道的移动方式
/// </summary>
public enum MoveType
{
    LINE = 1,    //直线
    Follow = 2,  //跟随
    Point = 3,   //定点
}
