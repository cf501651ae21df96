
/*
 * Moves an entity along its MoveComponent.forward every frame until the inherited duration counts
 * down to zero. Because forward is scaled only by Time.deltaTime, its length acts as the speed in
 * units per second.
 */
using UnityEngine;

public class DirectionMoveAction : InterruptDurationAction
{
    private TransformEntity target;
    private MoveComponent moveComponent;
    private AttributeComponent attributeComponent;

    public DirectionMoveAction(TransformEntity entity)
    {
        target = entity;
        moveComponent = target.GetComponent<MoveComponent>();
        attributeComponent = target.GetComponent<AttributeComponent>();
    }

    public override void frameUpdate(float delta)
    {
        if (duration > 0)
        {
            Move();

            // The countdown uses the delta argument while the movement uses Time.deltaTime, so the
            // two track different clocks if a caller passes a scaled delta.
            duration -= delta;
            if (duration <= 0)
            {
                isComplete = true;
            }
        }
    }

    private void Move()
    {
        moveComponent.pos = moveComponent.pos + moveComponent.forward * Time.deltaTime;
        moveComponent.commit();
    }

    public override void Interrupt()
    {
        base.Interrupt();
    }
}
