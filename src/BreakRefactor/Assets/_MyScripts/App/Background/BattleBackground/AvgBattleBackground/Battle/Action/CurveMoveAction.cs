
/*
 * Moves an entity along a ballistic arc until duration runs out. Each frame it advances along
 * forward, adds the current upward velocity, then lowers that velocity by a constant downward
 * acceleration.
 */
using UnityEngine;

public class CurveMoveAction : InterruptDurationAction
{
    private TransformEntity target;
    private MoveComponent moveComponent;
    private AttributeComponent attributeComponent;
    /// <summary>
    /// Mutated every frame, so after the first update it holds the current vertical velocity, not
    /// the launch value; at 100 up and 9.8 down per second the rise stops after about 10.2 seconds.
    /// </summary>
    public Vector3 InitUpSpeed = new Vector3(0, 100, 0);
    private Vector3 Accelerated = new Vector3(0, -9.8f, 0);

    public CurveMoveAction(TransformEntity entity)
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
        moveComponent.pos += InitUpSpeed * Time.deltaTime;
        moveComponent.commit();
        // Velocity changes after the position step, so each frame moves with the velocity from the
        // start of that frame.
        InitUpSpeed += Accelerated * Time.deltaTime;
    }

    public override void Interrupt()
    {
        base.Interrupt();
    }
}
