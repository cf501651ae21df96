
/*
 * Moves a role each frame along its NavMesh path. When the role is near the next corner it
 * advances the corner index and aims rotateDirection at the following corner, and when the corners
 * run out it clears the path and stops. The step itself follows forward, not the path, so a
 * separate rotation step must turn forward toward rotateDirection. Each step is snapped to the
 * NavMesh, and in boss battles a player may not step closer to the boss once inside their combined
 * radii.
 */
using UnityEngine;
using UnityEngine.AI;

public class RoleMoveAction : BaseAction
{
    private BaseEntity target;
    private MoveComponent moveComponent;
    private AttributeComponent attributeComponent;
    private HeroModelComponent modelComponent;
    private RoleStatusComponent roleStatusComponent;
    private BattleData battleData;

    public RoleMoveAction(BaseEntity entity, BattleData battleData)
    {
        target = entity;
        moveComponent = target.GetComponent<MoveComponent>();
        attributeComponent = target.GetComponent<AttributeComponent>();
        modelComponent = target.GetComponent<HeroModelComponent>();
        roleStatusComponent = target.GetComponent<RoleStatusComponent>();
        this.battleData = battleData;
    }

    public override void frameUpdate(float delta)
    {
        // When the role cannot move, neither path progress nor stepping happens.
        if (roleStatusComponent.isCanMove() == false)
        {
            return;
        }

        // Only complete paths drive corner tracking; with any other status the forward step below
        // still runs.
        if (moveComponent.path.status == NavMeshPathStatus.PathComplete)
        {
            // The 0.1 threshold is a squared distance, about 0.32 units; nextPathIndex must be a
            // valid corner index here.
            if (Vector3.SqrMagnitude(moveComponent.path.corners[moveComponent.nextPathIndex] - moveComponent.pos) <=
                0.1)
            {
                moveComponent.nextPathIndex++;

                if (moveComponent.nextPathIndex >= moveComponent.path.corners.Length)
                {
                    // Clearing the corners and resetting the index lets the next path start from
                    // its first corner.
                    moveComponent.path.ClearCorners();
                    moveComponent.nextPathIndex = 0;
                    moveComponent.commit();

                    // isMove 0 makes deltaPos zero below, so the role stops in this same frame.
                    roleStatusComponent.isMove = 0; //到达目的地 停止动作
                    roleStatusComponent.commit();
                }
                else
                {
                    moveComponent.rotateDirection = moveComponent.path.corners[moveComponent.nextPathIndex] -
                                                    moveComponent.pos;
                    // rotateDirection is flattened and normalized so turning stays horizontal.
                    moveComponent.rotateDirection.y = 0;
                    moveComponent.rotateDirection.Normalize();
                    moveComponent.commit();
                }
            }
        }

        // A negative skillRate clamps to 0 and freezes the step; 0.5 halves it.
        float skilRate = moveComponent.skillRate < 0 ? 0 : moveComponent.skillRate;
        // isMove acts as a multiplier on the step: 1 moves forward and 0 stays put. With
        // moveSpeedValue 4.5, a 0.02 s frame, skillRate 1 and unit forward, the step is 0.09
        // units.
        var deltaPos = moveComponent.forward * (float)roleStatusComponent.isMove * Time.deltaTime *
                       attributeComponent.moveSpeedValue * skilRate;
        NavMeshHit navMeshHit;
        // The step lands only if the target point is within 0.1 of the mesh, and then at the
        // sampled point; otherwise the role stays where it is.
        if (NavMesh.SamplePosition(moveComponent.pos + deltaPos, out navMeshHit, 0.1f, NavMesh.AllAreas))
        {
            if (battleData.battleType == BattleType.Boss && battleData.IsNotBoss(target) &&
                battleData.IsPlayer(target as BattleEntity))
            {
                MoveComponent bossMoveComponent = battleData.bossInfo.GetComponent<MoveComponent>();
                float r = bossMoveComponent.r + moveComponent.r;
                // The role is blocked only when the new point lies inside the combined radii and
                // nearer the boss than the current position, so an overlapping player can still
                // move away.
                if (Vector3.SqrMagnitude(bossMoveComponent.pos - navMeshHit.position) < (r * r) &&
                    Vector3.SqrMagnitude(bossMoveComponent.pos - navMeshHit.position) <
                    Vector3.SqrMagnitude(bossMoveComponent.pos - moveComponent.pos))
                {
                    if (battleData.IsNotPlayer(target as BattleEntity))
                    {
                        roleStatusComponent.isMove = 0;
                        roleStatusComponent.commit();
                    }

                    return;
                }
            }


            moveComponent.pos = navMeshHit.position;
            moveComponent.commit();
        }
    }
}
