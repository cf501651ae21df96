
/*
 * Extends a segment from the source's right gun position. Setting source puts StartPoint and
 * EndPoint there, and each frame EndPoint advances along forward at Speed until the total travel
 * equals distance. Completion depends on the distance travelled, not on duration.
 */
using UnityEngine;

public class StretchMoveAction : InterruptDurationUpdateAction
{
    private CastEntity target;
    private ScaleCompent scaleCompent;
    private MoveComponent moveComponent;
    public float Speed;
    public float distance;
    private float moveSum = 0;
    private float moveDelta = 0;

    public StretchMoveAction(CastEntity entity)
    {
        target = entity;
        scaleCompent = target.GetComponent<ScaleCompent>();
        moveComponent = target.GetComponent<MoveComponent>();
        scaleCompent.commit();
    }

    public BaseEntity source
    {
        set
        {
            // Both points start at the gun, so the segment begins with zero length.
            scaleCompent.StartPoint = value.GetComponent<HeroModelComponent>().rightGunPos;
            scaleCompent.EndPoint = value.GetComponent<HeroModelComponent>().rightGunPos;
        }
    }

    public override void frameUpdate(float delta)
    {
        if (!isComplete)
        {
            moveDelta = Speed * Time.deltaTime;
            // The last step is trimmed to land exactly on distance: with distance 10, moveSum 9.7
            // and a step of 0.5, the step becomes 0.3 and the action completes.
            if (moveSum + moveDelta >= distance)
            {
                moveDelta = distance - moveSum;
                isComplete = true;
            }

            moveSum += moveDelta;
            Move();
        }
    }

    private void Move()
    {
        // forward is not normalized here, so its length scales how far EndPoint actually moves.
        scaleCompent.EndPoint = scaleCompent.EndPoint + moveDelta * moveComponent.forward;
        scaleCompent.commit();
    }

    public override void Interrupt()
    {
        base.Interrupt();
    }
}
