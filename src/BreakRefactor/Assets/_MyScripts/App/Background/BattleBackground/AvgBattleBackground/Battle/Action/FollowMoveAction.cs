
/*
 * Pins a transform entity to a source entity each frame until duration runs out. The follower
 * takes either the source's position or a model anchor picked by fxConfig, and it always copies
 * the source's facing. The source setter must run before the first update, because frameUpdate
 * reads the components the setter caches; until then those fields are null.
 */
using UnityEngine;

public class FollowMoveAction : InterruptDurationUpdateAction
{
    BaseEntity _source;
    TransformEntity target;
    /// <summary>
    /// When null, the follower sits at the source's MoveComponent.pos; otherwise its Pos field
    /// picks the anchor through GetTargetPos.
    /// </summary>
    public FxConfig fxConfig;
    private MoveComponent sourceMoveComponent;
    private MoveComponent moveComponent;
    private AttributeComponent attributeComponent;
    private HeroModelComponent sourceModelComponent;

    public FollowMoveAction(TransformEntity entity)
    {
        target = entity;
        moveComponent = target.GetComponent<MoveComponent>();
        attributeComponent = target.GetComponent<AttributeComponent>();
    }

    public override void frameUpdate(float delta)
    {
        if (duration > 0)
        {
            // Duration drops before positioning, so the final frame still places the entity before
            // the completion flag is set.
            duration -= delta;
            if (fxConfig != null)
            {
                moveComponent.pos = GetTargetPos(fxConfig, sourceMoveComponent, sourceModelComponent);
            }
            else
            {
                moveComponent.pos = sourceMoveComponent.pos;
            }

            // Facing is copied in both branches, so a follower anchored at a gun still turns with
            // its source.
            moveComponent.forward = sourceMoveComponent.forward;
            moveComponent.commit();

            if (duration <= 0)
            {
                isComplete = true;
            }
        }
    }

    public override void complete()
    {
        base.complete();
    }

    public override void Interrupt()
    {
        base.Interrupt();
    }

    /// <summary>
    /// Write-only property that caches the source's MoveComponent and HeroModelComponent, so
    /// frameUpdate does no component lookups per frame.
    /// </summary>
    public BaseEntity source
    {
        set
        {
            _source = value;
            sourceMoveComponent = _source.GetComponent<MoveComponent>();
            sourceModelComponent = _source.GetComponent<HeroModelComponent>();
        }
    }
    
    /// <summary>
    /// Foot reads the source's move position, and the other cases read anchors on its model. Any
    /// other enum value returns Vector3.zero, which is the world origin and not an offset from the
    /// source.
    /// </summary>
    private static Vector3 GetTargetPos(FxConfig fxConfig, MoveComponent moveComponent,
        HeroModelComponent modelComponent)
    {
        switch (fxConfig.Pos)
        {
            case ProjectilePosType.Foot:
                return moveComponent.pos;
            case ProjectilePosType.Head:
                return modelComponent.HeadPos;
            case ProjectilePosType.body:
                return modelComponent.BodyPos;
            case ProjectilePosType.LeftGunPos:
                return modelComponent.leftGunPos;
            case ProjectilePosType.RightGunPos:
                return modelComponent.rightGunPos;
            default:
                return Vector3.zero;
        }
    }
}
