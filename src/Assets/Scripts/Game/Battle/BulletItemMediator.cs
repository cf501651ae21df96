/*
 * Resolves a bullet's trigger contacts and keeps its facing in line with its movement. On a role
 * hit it skips the bullet's own source, dead roles and non-hostile roles, applies the bullet's HIT
 * buffs, and ends the bullet only if its disappear type includes HitRole. Chests must be alive and
 * follow the same steps with HitChest. A barrier stops the bullet where it is before HitBarrier is
 * checked.
 */
using DG.Tweening;
using UnityEngine;

public class BulletItemMediator : CastItemMediator                                                                   
{
    public void OnTriggerEnter(Collider other)
    {
        // castEntity is set through CarnEntity; when it is unset or not a BulletEntity, the
        // contact is ignored.
        BulletEntity bullet = castEntity as BulletEntity;
        if (bullet == null)
            return;

        //击中角色
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            RoleItemMediator role = other.GetComponent<RoleItemMediator>();
            if (role == null)
                return;

            // A bullet never hits the role that fired it, and dead roles are passed over.
            if (role.roleEntity == bullet.source || role.roleEntity.GetComponent<RoleStatusComponent>().isDead)
                return;
            
            if (!CampComponent.IsHostile(bullet, role.roleEntity))
                return;

            // Buffs are applied before the disappear check, so a bullet whose disappear type lacks
            // HitRole still applies them and keeps flying.
            SkillExecutor.ExecuteBulletBuffs(bullet, role.roleEntity, ExecuteTime.HIT);

            if (!bullet.IsDisappearType(BulletDisappearType.HitRole))
                return;

            bullet.die();
            bullet.commit();

        }
        //击中宝箱
        else if (other.gameObject.layer == LayerMask.NameToLayer("Chest"))
        {
            var chest = other.GetComponent<BoxItemMediator>();
            if (chest == null || chest.boxEntity == null|| !chest.boxEntity.GetComponent<CurrentAttributeComponent>().IsAlive)
                return;

            SkillExecutor.ExecuteBulletBuffs(bullet, chest.boxEntity, ExecuteTime.HIT);

            if (!bullet.IsDisappearType(BulletDisappearType.HitChest))
                return;

            bullet.die();
            bullet.commit();

        }
        //击中墙壁
        else if (other.gameObject.layer == LayerMask.NameToLayer("Barrier"))
        {
            // The current position becomes the skill's target point and forward is zeroed, so the
            // bullet halts at the wall even when it is not destroyed.
            bullet.skill.targetPoint = bullet.GetComponent<MoveComponent>().pos;
            bullet.GetComponent<MoveComponent>().forward = Vector3.zero;

            if (!bullet.IsDisappearType(BulletDisappearType.HitBarrier))
                return;

            bullet.die();
            bullet.commit();
        }
    }

    protected override void OnDirectionChange(object[] obj)
    {
        // A zero forward vector cannot be a facing, so the last facing is kept, as happens after a
        // barrier hit.
        if (moveComponent.forward != Vector3.zero) { 
            transform.forward = moveComponent.forward;
        }
    }





}
