//子弹
public class BulletEntity : WarnEntity
{
    /// <summary>
    /// Each bullet gets its own BuffComponent, while the components added after it are the source's
    /// own instances.
    /// </summary>
    private BuffComponent buffComponent;
    public BulletEntity
    (
        BaseEntity source,//发射源
        SkillInfo skill,//技能数据
        EffectConfig effect//效果配置
    )
    : base(source, skill, effect)
    {
        //构造buff组件
        buffComponent = new BuffComponent();
        AddComponent(buffComponent);
        //将发射源上的这些组件添加到自己身上
        AddComponent(source.GetComponent<BattleEntityComponent>());//战斗实体组件
        AddComponent(source.GetComponent<DamageComponent>());//伤害计算组件
        AddComponent(source.GetComponent<CampElementComponent>());//阵营组件
        AddComponent(source.GetComponent<FxComponent>());//播放特效组件
        AddComponent(source.GetComponent<BulletComponent>());//子弹组件
        AddComponent(AttributeComponentPool.Get());
    }

    public override void frameUpdate(float delta)
    {
        // Buffs tick before the base update runs.
        buffComponent.frameUpdate(delta);
        base.frameUpdate(delta);
    }

    public bool IsDisappearType(BulletDisappearType bulletDisappearType)
    {
        // BulletDisappearType in the config is a bit mask; the check is true when the given flag's
        // bit is set, whatever the other bits are.
        return (config.BulletDisappearType & (int)bulletDisappearType) > 0;
    }

    /// <summary>
    /// Unregisters the interrupt handler and clears buffs itself, then removes the bullet from the
    /// source's BulletComponent. It also removes it from the source's WarnComponent when the
    /// projectile type has the warn bit.
    /// </summary>
    public override void die()
    {
        changeProperty(BaseEntity.DIE);
        skill.unregist("skill-interrupt", OnSkillInterrupt);
        buffComponent.RemoveAllBuff();
        //从发射源的子弹组件中移除
        BulletComponent bulletComponent = source.GetComponent<BulletComponent>();
        bulletComponent.removeBullet(this);
        bulletComponent.commit();
        if ((config.ProjectileType & (int)ProjectileType.warn) > 0)
        {
            WarnComponent warnComponent = source.GetComponent<WarnComponent>();
            warnComponent.removeCastNoProperty(this);
            warnComponent.commit();
        }
    }
}
