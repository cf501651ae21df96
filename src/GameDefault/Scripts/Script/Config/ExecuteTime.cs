/// <summary>
/// buff 的执行时机
/// </summary>
public enum ExecuteTime
{
    ADD = 1,            //添加时
    TIME = 2,           //按时间间隔
    DISAPPEARS = 3,     //消失时
    REVIVE = 4,         //复活时
    ATTACK_BEFORE = 5,  //攻击前(子弹带上)
    HIT = 6,            //子弹命中时
}
