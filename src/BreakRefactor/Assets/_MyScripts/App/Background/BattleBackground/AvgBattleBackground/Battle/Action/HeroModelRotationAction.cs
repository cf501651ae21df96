/*
 * Spins a hero's model around one axis at a constant rate on each execute call, then restores the
 * model and the entity's ability to turn when the action completes or is interrupted. The
 * constructor switches MoveComponent.IsChangDirection off at once, so resetHero must run on every
 * exit path to switch it back on.
 */
using UnityEngine;

public class HeroModelRotationAction : InterruptDurationUpdateAction
{
    private BattleEntity target;
    private HeroModelComponent heroModelComponent;
    private MoveComponent moveComponent;
    /// <summary>
    /// Degrees per second, applied with Time.deltaTime.
    /// </summary>
    private float speed;
    private ModolRotaType modolRotaType;

    public HeroModelRotationAction(BattleEntity entity, float speed, ModolRotaType modolRotaType = ModolRotaType.y)
    {
        target = entity;
        this.speed = speed;
        this.modolRotaType = modolRotaType;
        heroModelComponent = target.GetComponent<HeroModelComponent>();
        moveComponent = target.GetComponent<MoveComponent>();
        moveComponent.IsChangDirection = false;
    }

    public override void execute()
    {
        // Despite its name, heroModelComponent.quaternion holds Euler angles as a Vector3, and
        // here they accumulate without wrapping.
        Vector3 vector = heroModelComponent.quaternion;
        vector = addAngle(vector);
        heroModelComponent.quaternion = vector;
        heroModelComponent.commit();
    }

    public override void complete()
    {
        resetHero();
    }

    public override void Interrupt()
    {
        base.Interrupt();
        resetHero();
    }

    private void resetHero()
    {
        // All three axes go back to zero rather than to the angles held before the spin.
        heroModelComponent.quaternion = Vector3.zero;
        moveComponent.IsChangDirection = true;
        heroModelComponent.commit();
    }

    private Vector3 addAngle(Vector3 eulerAngles)
    {
        // There is no default case, so any other enum value leaves the angles unchanged.
        switch (modolRotaType)
        {
            case ModolRotaType.x:
                eulerAngles.x += speed * Time.deltaTime;
                break;
            case ModolRotaType.y:
                eulerAngles.y += speed * Time.deltaTime;
                break;
            case ModolRotaType.z:
                eulerAngles.z += speed * Time.deltaTime;
                break;
        }

        return eulerAngles;
    }
}
