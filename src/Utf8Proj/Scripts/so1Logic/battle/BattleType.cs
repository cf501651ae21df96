/// <summary>
/// 战斗模式。大厅只会开常规战(吃鸡, 有缩圈), 几个名字都是它; Boss 战另一个值。
/// </summary>
public enum BattleType
{
    PvP = 1,
    PVP = PvP,
    Regular = PvP,
    Normal = PvP,
    Endless = PvP,
    Boss = 2,
    BossMode = Boss,
}
