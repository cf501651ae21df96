/*
 * Base for positioned entities: every instance gets move, motion and scale components plus six
 * movement actions in actionPools. moveComponent is kept for subclasses, and lifeTime is counted
 * down by subclasses such as FxEntity.
 */
using UnityEngine;

public class TransformEntity : BaseEntity
{
    [SerializeField]
    protected MoveComponent moveComponent;
    public float lifeTime;

    public TransformEntity()
    {
        moveComponent = new MoveComponent();
        this.AddComponent(moveComponent);
        this.AddComponent(new MotionComponent());
        this.AddComponent(new ScaleCompent());
        actionPools.Add(new DirectionMoveAction(this));
        actionPools.Add(new KeepPosAction(this));
        actionPools.Add(new FollowMoveAction(this));
        actionPools.Add(new ScaleMoveAction(this));
        actionPools.Add(new TraceMoveAction(this));
        actionPools.Add(new CurveMoveAction(this));
    }

}
