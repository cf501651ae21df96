/// <summary>
/// 效果数值的取值方式(BaseEffect.GetValue)
/// </summary>
public enum EffectValueType
{
    BASE_VALUE = 1,      //固定值
    BASE_PERCENT = 2,    //固定百分比
    EFFECT_VALUE = 3,    //按属性取值
    EFFECT_PERCENT = 4,  //按属性百分比
}
