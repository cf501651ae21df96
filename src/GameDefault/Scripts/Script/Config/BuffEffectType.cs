/// <summary>
/// buff 作用的对象(BuffComponent.GetBuffBySkillAndType)
/// </summary>
public enum BuffEffectType
{
    Attack = 1,  //攻击
}
