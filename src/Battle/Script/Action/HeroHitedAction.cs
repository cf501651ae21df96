/*
 * Non-interruptible hit reaction that raises the role's isHited counter on its first execute and
 * lowers it on complete.
 */
using UnityEngine;

public class HeroHitedAction : InterruptDurationUpdateAction
{
    BaseEntity target;
    RoleStatusComponent statusComponent;
 
    public HeroHitedAction (BaseEntity entity)
    {
        canInterrupt = false;
        target = entity;
        statusComponent = target.GetComponent<RoleStatusComponent>();

    }



    public override void execute()
    {
        if (!isStart)
        {
            isStart = true;
            
            statusComponent.isHited ++;

        }
    }

    public override void complete()
    {
        resetRole();
    }

    public void resetRole()
    {
        // A counter lets overlapping hits nest: two active actions hold it at 2, and it returns to
        // 0 only after both complete.
        statusComponent.isHited --;
    }
}
