/*
 * Countdown for a dropping box: frameUpdate lowers duration each frame, and when it reaches zero
 * complete sets hp to the maximum and calls DropComplete on the entity.
 */
using UnityEngine;

public class AirDropAction : InterruptAction
{
    public Vector3 speed = new Vector3(0,-2.5f,0);
    private TransformEntity target;
    private MoveComponent moveComponent;
    private AttributeComponent attributeComponent;
    private CurrentAttributeComponent currentAttributeComponent;
    private SkillComponent skillComponent;
    public float duration;
    public AirDropAction(TransformEntity entity)
    {
        target = entity;
        moveComponent = target.GetComponent<MoveComponent>();
        attributeComponent = target.GetComponent<AttributeComponent>();
        currentAttributeComponent = target.GetComponent<CurrentAttributeComponent>();
        skillComponent = target.GetComponent<SkillComponent>();
    }

    public override void frameUpdate(float delta)
    {
        // A duration of zero or less never counts down, so the action never completes; 1.0 with
        // 0.4 s frames gives 0.6, 0.2, then -0.2, completing once, on the third frame.
        if (duration > 0)
        {
            duration -= delta;
            if (duration <= 0)
            {
                isComplete = true;
                complete();
            }

        }

    }

    private void Move()
    {
    }

    /// <summary>
    /// The target must be a BoxEntity, or the as-cast yields null and the DropComplete call throws.
    /// </summary>
    public void complete()
    {
        currentAttributeComponent.hp = attributeComponent.maxHpValue;
        currentAttributeComponent.commit();

        (target as BoxEntity).DropComplete();
        target.commit();
    }
}
