/// <summary>
/// 战斗状态, 按先后排列(代码用 state >= GameOver 判断已结束)
/// </summary>
public enum GameState
{
    Prepare = 0,     //准备
    Fight = 1,       //战斗中
    GameOver = 2,    //结束
    Settlement = 3,  //结算
}
