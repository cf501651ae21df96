
/*
 * Grows an entity's ScaleCompent along z at Speed per second, capped at MaxLength, while duration
 * lasts. Each frame x and y are forced back to 1.
 */
using UnityEngine;

public class ScaleMoveAction : InterruptDurationUpdateAction
{
    private TransformEntity target;
    private ScaleCompent scaleCompent;
    public float Speed;
    public float MaxLength;

    public ScaleMoveAction(TransformEntity entity)
    {
        target = entity;
        scaleCompent = target.GetComponent<ScaleCompent>();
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
        float length = scaleCompent.scale.z;
        length += Speed * Time.deltaTime;
        // At z 4.8 with Speed 10 and a 0.05 s frame, the length reaches 5.3 and is clamped to a
        // MaxLength of 5.
        length = Mathf.Min(length, MaxLength);
        Vector3 scale = scaleCompent.scale;
        scale.z = length;
        scale.x = 1f;
        scale.y = 1f;
        scaleCompent.scale = scale;
        scaleCompent.commit();
    }

    public override void Interrupt()
    {
        base.Interrupt();
    }
}
