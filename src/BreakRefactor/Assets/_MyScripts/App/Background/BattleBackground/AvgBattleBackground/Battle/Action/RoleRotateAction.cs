
/*
 * Turns an entity's forward toward MoveComponent.rotateDirection around the up axis, by at most
 * rotateSpeedValue degrees per call, unless its status forbids rotation.
 */
using UnityEngine;

public class RoleRotateAction : BaseAction
{
    private BaseEntity target;
    private MoveComponent moveComponent;
    private AttributeComponent attributeComponent;
    private HeroModelComponent modelComponent;

    public RoleRotateAction(BaseEntity entity)
    {
        target = entity;
        moveComponent = target.GetComponent<MoveComponent>();
        attributeComponent = target.GetComponent<AttributeComponent>();
        modelComponent = target.GetComponent<HeroModelComponent>();
    }

    public override void frameUpdate(float delta)
    {
        if (target.GetComponent<RoleStatusComponent>().isCanRotate() == false)
            return;
        // The sign of the angle chooses the turn direction, and its size decides whether to snap
        // or to cap.
        var r = Utils.AngleSigned(moveComponent.forward, moveComponent.rotateDirection, Vector3.up);
        // The cap is in degrees per call and is not scaled by time: with a cap of 10 and 25° left,
        // the turns are 10, 10, then a final snap of 5.
        if (Mathf.Abs(r) < attributeComponent.rotateSpeedValue)
        {
            moveComponent.forward = Quaternion.AngleAxis(r, Vector3.up) * moveComponent.forward;
            // Renormalizing stops forward from drifting in length over repeated rotations.
            moveComponent.forward.Normalize();
            moveComponent.commit();
        }
        else
        {
            moveComponent.forward = Quaternion.AngleAxis(r > 0 ? attributeComponent.rotateSpeedValue : -attributeComponent.rotateSpeedValue, Vector3.up) * moveComponent.forward;
            moveComponent.forward.Normalize();
            moveComponent.commit();
        }
    }
}
