/*
 * Base entity for projectiles made from a skill effect: it resolves the projectile config from the
 * effect's Projectile id, takes its resource path and subscribes OnSkillInterrupt to the skill's
 * skill-interrupt event. Each frame, after the base update, lifeTime drops by delta, and the
 * entity dies once it reaches zero or below.
 */
using UnityEngine;

public class CastEntity : TransformEntity
{
    public string url;//子弹的视图路径
    public BaseEntity source;//发射源,子弹,type与damageType有决定关系。
    public SkillInfo skill { get; private set; }//技能数据
    public ProjectileConfig config;//子弹配置
    private EffectConfig effect;//这发子弹对应的效果配置
    public CastEntity(BaseEntity source, SkillInfo skill, EffectConfig effect)
    {
        actionPools.Add(new StretchMoveAction(this));

        AddComponent(new SoundComponent());


        this.source = source;
        this.skill = skill;
        this.effect = effect;
        this.config = skill.GetProjectileConfigById(effect.Projectile);
        this.url = config.Res;
        skill.regist("skill-interrupt", OnSkillInterrupt);
    }

    public override void frameUpdate(float delta)
    {
        //播放特效组件逻辑
        base.frameUpdate(delta);
        lifeTime -= delta;
        if (lifeTime <= 0)
        {
            die();
        }
    }

    /// <summary>
    /// Does nothing here; it is virtual so derived entities can react to the interrupt.
    /// </summary>
    protected virtual void OnSkillInterrupt(object[] args)
    {

    }

    public override void die()
    {
        // Unsubscribes first, pairing the registration made in the constructor.
        skill.unregist("skill-interrupt", OnSkillInterrupt);
        base.die();
    }
}
