/*
 * Effect entity whose life is tied to a skill: it dies when lifeTime runs out or when the skill
 * raises skill-interrupt. On death, FX-type effects detach from the source's FxComponent and
 * return to FxEntityPool.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class FxEntity : TransformEntity
{
    public BaseEntity source;
    public BaseEntity target;



    private SkillInfo _skill;
    public FxConfig config;

    /// <summary>
    /// Moves the interrupt subscription from the old skill to the new one, so only the current
    /// skill can end this effect.
    /// </summary>
    public SkillInfo skill
    {
        get => _skill;
        set
        {
            if (_skill != null)
                skill.unregist("skill-interrupt", OnSkillInterrupt);
            _skill = value;
            if (_skill != null)
                skill.regist("skill-interrupt", OnSkillInterrupt);
        }
    }

    public override void frameUpdate(float delta)
    {
        base.frameUpdate(delta);
        lifeTime -= delta;
        if (lifeTime <= 0)
            die();
    }

    protected virtual void OnSkillInterrupt(params object[] args)
    {
        die();
    }

    /// <summary>
    /// Drops the skill subscription before cleanup; non-FX types skip the FxComponent removal and
    /// pool release and only run base.die.
    /// </summary>
    public override void die()
    {
        if (_skill != null)
        {
            skill.unregist("skill-interrupt", OnSkillInterrupt);
        }
        if (config.Type == FXType.FX)
        {
            FxComponent fxComponent = source.GetComponent<FxComponent>();
            fxComponent.removeFx(this);
            fxComponent.commit();
            FxEntityPool.Release(this);
        }
        base.die();
    }
}
