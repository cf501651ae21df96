/// <summary>
/// Rebuilds the skill-derived part of an entity's attributes. Both methods first zero every
/// attribute's skillValue, except criticalDamage, which restarts at 200. They then run passive
/// skills with the entity as both caster and target, so the effects are written back onto that same
/// entity. RefreshSingleAttribute uses only the entity's own skills; RefreshAllAttribute also runs
/// the passives of each equipped item, so a role's totals include its gear.
/// </summary>
public class AttributeUtils
{
    /// <summary>
    /// Expects the entity to carry both an AttributeComponent and a SkillComponent. Active skills
    /// are skipped; only CastType.PASSIVE entries run, in list order.
    /// </summary>
    public static void RefreshSingleAttribute(BaseEntity entity)
    {
        AttributeComponent attributeComponent = entity.GetComponent<AttributeComponent>();
        SkillComponent skillComponent = entity.GetComponent<SkillComponent>();
        attributeComponent.maxHp.skillValue = 0;
        attributeComponent.maxHpRate.skillValue = 0;
        attributeComponent.attack.skillValue = 0;
        attributeComponent.attackRate.skillValue = 0;
        attributeComponent.attackSpeed.skillValue = 0;
        attributeComponent.attackSpeedRate.skillValue = 0;
        attributeComponent.critical.skillValue = 0;
        // Critical damage resets to 200 rather than 0, so after a refresh with no passives the
        // entity keeps that base value.
        attributeComponent.criticalDamage.skillValue = 200;
        attributeComponent.dodge.skillValue = 0;
        attributeComponent.moveSpeed.skillValue = 0;
        attributeComponent.moveSpeedRate.skillValue = 0;
        attributeComponent.cure.skillValue = 0;
        attributeComponent.lifeSteal.skillValue = 0;
        attributeComponent.guard.skillValue = 0;
        attributeComponent.damageAdd.skillValue = 0;
        attributeComponent.damageReduce.skillValue = 0;
        attributeComponent.thorns.skillValue = 0;
        attributeComponent.rotateSpeed.skillValue = 0;
        attributeComponent.rotateSpeedRate.skillValue = 0;

        foreach (SkillInfo item in skillComponent.skills)
        {
            if (item.skillConfig.CastType == CastType.PASSIVE)
            {
                SkillExecutor.ExecuteSkill(entity, entity, item);
            }
        }
    }
    /// <summary>
    /// The reset and the role's own passives mirror RefreshSingleAttribute. Afterwards, equipment
    /// passives run against the role rather than the item, so their effects land on the role.
    /// </summary>
    public static void RefreshAllAttribute(RoleInfo roleInfo)
    {
        AttributeComponent attributeComponent = roleInfo.GetComponent<AttributeComponent>();
        attributeComponent.maxHp.skillValue = 0;
        attributeComponent.maxHpRate.skillValue = 0;
        attributeComponent.attack.skillValue = 0;
        attributeComponent.attackRate.skillValue = 0;
        attributeComponent.attackSpeed.skillValue = 0;
        attributeComponent.attackSpeedRate.skillValue = 0;
        attributeComponent.critical.skillValue = 0;
        attributeComponent.criticalDamage.skillValue = 200;
        attributeComponent.dodge.skillValue = 0;
        attributeComponent.moveSpeed.skillValue = 0;
        attributeComponent.moveSpeedRate.skillValue = 0;
        attributeComponent.cure.skillValue = 0;
        attributeComponent.lifeSteal.skillValue = 0;
        attributeComponent.guard.skillValue = 0;
        attributeComponent.damageAdd.skillValue = 0;
        attributeComponent.damageReduce.skillValue = 0;
        attributeComponent.thorns.skillValue = 0;
        attributeComponent.rotateSpeed.skillValue = 0;
        attributeComponent.rotateSpeedRate.skillValue = 0;
        foreach (SkillInfo item in roleInfo.GetComponent<SkillComponent>().skills)
        {
            if (item.skillConfig.CastType == CastType.PASSIVE)
            {
                SkillExecutor.ExecuteSkill(roleInfo, roleInfo, item);
            }
        }

        for (int i = 0; i < roleInfo.equipInfos.Count; i++)
        {
            EquipInfo equipInfo = roleInfo.equipInfos[i];
            // Empty equipment slots have a null itemInfo and are skipped; each filled slot's item
            // must carry a SkillComponent.
            if (equipInfo.itemInfo != null)
            {
                foreach (SkillInfo item in equipInfo.itemInfo.GetComponent<SkillComponent>().skills)
                {
                    if (item.skillConfig.CastType == CastType.PASSIVE)
                    {
                        SkillExecutor.ExecuteSkill(roleInfo, roleInfo, item);
                    }
                }
            }
        }
    }
}
