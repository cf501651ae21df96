/// <summary>
/// 属性的计算方式, 即 BaseFloatAttribute.type: 2 为百分比(数值除以 100 显示为 %)
/// </summary>
public enum ADDITIONAL_TYPE
{
    基础属性 = 1,
    加成属性 = 2,
}
