/// <summary>
/// 装备界面要特殊处理的属性, 值为属性编号(AttributeType)。
/// attributesDef/attributesEvd 也用作属性栏(16 格)的下标, 属性少时在这两格放空行。
/// </summary>
public enum RoleAttrIcon
{
    attributesPer = 2,   //生命加成, 不在总属性里显示
    reduceCD = 5,        //攻速, 显示计算后的攻速
    moveSpeed = 7,       //移速, 显示计算后的移速
    attributesEvd = 11,  //闪避
    attributesDef = 12,  //格挡
}
