/*
 * Warning indicator cast from a skill effect; every range test delegates to the indicateInfo it
 * wraps, which must be assigned before any check. On death it removes itself from the source's
 * WarnComponent and commits before base cleanup.
 */
using UnityEngine;
using UnityEngine.Events;

public class WarnEntity : CastEntity, IIndicateInfo
{
    public IIndicateInfo indicateInfo;
    public WarnEntity(BaseEntity source, SkillInfo skill, EffectConfig effect) : base(source, skill, effect)
    {
    }

    public override void die()
    {
        WarnComponent warnComponent = source.GetComponent<WarnComponent>();
        warnComponent.removeWarn(this);
        warnComponent.commit();
        base.die();
    }

    public virtual bool IsInRange(Vector3 pos, float r)
    {
        return indicateInfo.IsInRange(pos, r);
    }

    /// <summary>
    /// Overload that takes the mover's position and radius.
    /// </summary>
    public bool IsInRange(MoveComponent moveComponent)
    {
        return indicateInfo.IsInRange(moveComponent.pos, moveComponent.r);
    }

    public virtual bool IsNotInRange(Vector3 pos, float r)
    {
        return indicateInfo.IsNotInRange(pos, r);
    }

    public bool IsNotInRange(MoveComponent moveComponent)
    {
        return indicateInfo.IsNotInRange(moveComponent.pos, moveComponent.r);
    }

    public void Draw()
    {
    }
}
