/// <summary>
/// Raises an entity's max-HP rate by GetFinalValue of the rate's role plus equip parts at the
/// skill's level, adding it to skillValue when used as a skill or to buffValue as a buff;
/// RemoveBuff subtracts it from buffValue again.
/// </summary>
public class Modifier_Effect_8 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        AttributeComponent attributeComponent = target.GetComponent<AttributeComponent>();

        float team_atk = 0;
        team_atk = GetFinalValue(attributeComponent.maxHpRate.roleValue + attributeComponent.maxHpRate.equipValue,effect,skill.level);

        attributeComponent.maxHpRate.skillValue += team_atk;
        
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        AttributeComponent attributeComponent = target.GetComponent<AttributeComponent>();

        float team_atk = 0;
        team_atk = GetFinalValue(attributeComponent.maxHpRate.roleValue + attributeComponent.maxHpRate.equipValue,effect,skill.level);
        attributeComponent.maxHpRate.buffValue += team_atk;
    }

    /// <summary>
    /// No target check here, as SkillExecutor.ExecuteRemoveBuff tests first; the amount is
    /// recomputed, so it cancels the add exactly only while roleValue, equipValue, the effect and
    /// the level are unchanged.
    /// </summary>
    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        AttributeComponent attributeComponent = target.GetComponent<AttributeComponent>();

        float team_atk = 0;
        team_atk = GetFinalValue(attributeComponent.maxHpRate.roleValue + attributeComponent.maxHpRate.equipValue,effect,skill.level);
        attributeComponent.maxHpRate.buffValue -= team_atk;
    }

}
