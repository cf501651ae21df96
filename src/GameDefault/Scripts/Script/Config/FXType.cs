/// <summary>
/// 特效类型: FX 普通特效, SFX 挂在目标上跟随的特效
/// </summary>
public enum FXType
{
    FX = 1,
    SFX = 2,
}
