/// <summary>
/// 模型旋转轴(HeroModelRotationAction)
/// </summary>
public enum ModolRotaType
{
    x,
    y,
    z,
}
