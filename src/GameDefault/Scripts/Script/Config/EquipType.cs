/// <summary>
/// 装备部位。防具 1-6 与 EquipInfo 的格子 0-5 一一对应(pos = 部位 - 1),
/// 出售界面只列出 [1,10) 的防具, 所以武器在这个范围之外。
/// </summary>
public enum EquipType
{
    Clothes = 1,  //衣服
    Legs = 2,     //裤子
    Shoes = 3,    //鞋子
    Helm = 4,     //头盔
    Belt = 5,     //腰带
    Jewelry = 6,  //首饰
    Weapon = 10,  //武器
}
