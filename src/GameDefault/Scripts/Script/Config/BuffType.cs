/// <summary>
/// buff 类型, Defbuff 是负面效果(无敌时不生效); 正面 buff 在配置里写 1
/// </summary>
public enum BuffType
{
    Defbuff = 2,
}
