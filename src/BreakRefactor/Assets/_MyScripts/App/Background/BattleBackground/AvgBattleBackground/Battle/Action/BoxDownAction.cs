
/*
 * Moves an entity straight down at a fixed velocity every frame until a countdown expires, then
 * flags the action complete and calls its complete hook. The countdown uses the delta passed to
 * frameUpdate, while the step size uses Time.deltaTime.
 */
using UnityEngine;

public class BoxDownAction : InterruptAction
{
    private TransformEntity target;
    private MoveComponent moveComponent;
    private AttributeComponent attributeComponent;
    private CurrentAttributeComponent currentAttributeComponent;
    /// <summary>
    /// Must be set positive before the first update; at zero or below frameUpdate does nothing, so
    /// the action never completes.
    /// </summary>
    public float duration;
    /// <summary>
    /// Velocity in world units per second; each frame moves the entity by speed times
    /// Time.deltaTime.
    /// </summary>
    public Vector3 speed = new Vector3(0, -2.5f, 0);

    public BoxDownAction(TransformEntity entity)
    {
        target = entity;
        moveComponent = target.GetComponent<MoveComponent>();
        attributeComponent = target.GetComponent<AttributeComponent>();
        currentAttributeComponent = target.GetComponent<CurrentAttributeComponent>();
    }

    public override void frameUpdate(float delta)
    {
        if (duration > 0)
        {
            Move();

            duration -= delta;
            if (duration <= 0)
            {
                // The flag is set before the hook runs, so code inside complete already sees the
                // action as finished.
                isComplete = true;
                complete();
            }
        }
    }

    private void Move()
    {
        moveComponent.pos = moveComponent.pos + speed * Time.deltaTime;
        moveComponent.commit();
    }

    public void complete()
    {
    }
}
