/// <summary>
/// 技能搜索范围的形状
/// </summary>
public enum FindRangeType
{
    FrontSector = 1,            //前方扇形
    MultistageFrontSector = 2,  //多段扇形
    FowradRay = 3,              //前方射线
    Rect = 4,                   //矩形
}
