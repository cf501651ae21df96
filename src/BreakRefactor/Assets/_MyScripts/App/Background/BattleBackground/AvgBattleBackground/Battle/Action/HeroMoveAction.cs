/*
 * Pushes an entity horizontally in a fixed direction so that it covers the given distance over the
 * action's duration, snapping each step to the NavMesh. On the first execute it raises
 * RoleStatusComponent.isHited, and both complete and Interrupt lower it through resetRole, so
 * every start must be paired with one of them.
 */
using UnityEngine;
using UnityEngine.AI;

public class HeroMoveAction : InterruptDurationUpdateAction
{
    private BaseEntity target;
    private SkillInfo skillInfo;
    private MoveComponent moveComponent;
    private float speed;
    private Vector3 direction;
    private float distance;

    public HeroMoveAction(BaseEntity entity, SkillInfo skill, Vector3 direction, float distance)
    {
        // The push cannot be cut short by the interrupt flow.
        canInterrupt = false;
        target = entity;
        skillInfo = skill;
        this.distance = distance;
        this.direction = direction;
        // The y component is dropped before normalizing so the push stays on the ground plane; a
        // purely vertical direction normalizes to zero and the entity does not move.
        this.direction.y = 0;
        this.direction = this.direction.normalized;
        moveComponent = entity.GetComponent<MoveComponent>();
    }

    public override void execute()
    {
        if (!isStart)
        {
            isStart = true;
            target.GetComponent<RoleStatusComponent>().isHited++;
        }

        if (speed == 0)
        {
            // Speed is derived lazily on the first call, so duration must be set by then; a
            // distance of 3 over 0.5 s gives 6 units per second.
            speed = distance / duration;
        }

        Vector3 pos = moveComponent.pos + direction * Time.deltaTime * speed;
        NavMeshHit navMeshHit;
        // If the current position is not within 0.1 of the NavMesh, the step is applied directly
        // without snapping.
        if (!NavMesh.SamplePosition(moveComponent.pos, out navMeshHit, 0.1f, NavMesh.AllAreas))
        {
            AppLog.Log("目标不在导航网格内，直接击退到预设点");
            moveComponent.pos = pos;
            moveComponent.commit();
            return;
        }

        // If the next point is on the mesh, the entity snaps to the sampled point; otherwise it
        // stays put and the owning skill is interrupted.
        if (NavMesh.SamplePosition(pos, out navMeshHit, 0.1f, NavMesh.AllAreas))
        {
            moveComponent.pos = navMeshHit.position;
            moveComponent.commit();
        }
        else
        {
            skillInfo.SkillBeInterrupt();
            skillInfo.commit();
        }
    }

    public override void complete()
    {
        resetRole();
    }

    public override void Interrupt()
    {
        base.Interrupt();
        resetRole();
    }

    public void resetRole()
    {
        isStart = false;
        // Undoes the increment from the first execute, and isStart is cleared so a restart counts
        // again.
        target.GetComponent<RoleStatusComponent>().isHited--;
    }
}
