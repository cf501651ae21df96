/// <summary>
/// 战斗里用到的道具 id
/// </summary>
public enum ItemEnum
{
    复活药水 = 11,  //濒死时自动使用(BattleLoadingSystem 发给玩家的道具 11)
}
