
/*
 * Chooses each frame which animation a battle entity shows, using its status in priority order:
 * dead, stunned, frozen, hit, attacking, moving, then idle, and writes the result to
 * MotionComponent. A frozen entity keeps whatever motion it already had. Move playback speed
 * follows the entity's move speed, and every state other than Move and Attack resets playback
 * speed to 1.
 */
using UnityEngine;
using UnityEngine.AI;

public class RoleMotionAction : BaseAction
{
    private BattleData battleData;
    private BattleEntity target;
    private MotionComponent motionComponent;
    private RoleStatusComponent statusComponent;
    private AttributeComponent attributeComponent;
    private WeaponComponent weaponComponent;

    public RoleMotionAction(BattleData battleData, BattleEntity entity)
    {
        this.battleData = battleData;
        target = entity;
        motionComponent = target.GetComponent<MotionComponent>();
        statusComponent = target.GetComponent<RoleStatusComponent>();
        attributeComponent = target.GetComponent<AttributeComponent>();
        weaponComponent = target.GetComponent<WeaponComponent>();
    }

    public override void frameUpdate(float delta)
    {
        // Outside the Fight state the motion is left untouched, so states such as Victory set
        // elsewhere persist.
        if (battleData.state != GameState.Fight)
            return;
        if (statusComponent.isDead)
        {
            motionComponent.motion = MotionState.Die;
        }
        else if (statusComponent.isStun())
        {
            motionComponent.motion = MotionState.Idle;
        }
        else if (statusComponent.isIce())
        {
        }
        else if (statusComponent.isHited > 0)
        {
            // A positive isHited counter from the knockback actions overrides attacking and
            // moving.
            motionComponent.motion = MotionState.Hited;
        }
        else if (statusComponent.attackMotion != MotionState.None)
        {
            SkillOrder order = target.GetCurrentOrder();
            // With a gun, an attacker whose isMove is exactly 1 shows the Move animation; other
            // weapons show the attack motion even while moving.
            if (order != null && order.weaponInfo != null && weaponComponent.isGun(order.weaponInfo))
            {
                if (statusComponent.isMove == 1)
                {
                    // Playback scales with move speed divided by 4.5, so a moveSpeedValue of 9
                    // plays at double speed.
                    motionComponent.motionSpeed = 1.0f * (attributeComponent.moveSpeedValue / 4.5f);
                    motionComponent.motion = MotionState.Move;
                }
                else
                {
                    motionComponent.motion = statusComponent.attackMotion;
                }
            }
            else
            {
                motionComponent.motion = statusComponent.attackMotion;
            }
        }
        else if (statusComponent.isMove > 0)
        {
            motionComponent.motionSpeed = 1.0f * (attributeComponent.moveSpeedValue / 4.5f);
            motionComponent.motion = MotionState.Move;
        }
        else if (motionComponent.motion != MotionState.Victory)
        {
            motionComponent.motion = MotionState.Idle;
        }

        // Attack keeps whatever speed was set for it elsewhere.
        if (motionComponent.motion != MotionState.Move && motionComponent.motion != MotionState.Attack)
        {
            motionComponent.motionSpeed = 1.0f;
        }

        motionComponent.commit();
    }
}
