/*
 * Moves an entity through a jump arc whose vertical speed falls linearly to zero at half the
 * duration and then turns negative; complete or Interrupt snaps y back to the height recorded at
 * construction.
 */
using UnityEngine;

public class HeroJumpAction:InterruptDurationUpdateAction
{
    BaseEntity target;
    MoveComponent moveComponent;
    
    float speed = 0;
    float tempY;
    float speedChange = 0;
    
    public HeroJumpAction(BaseEntity entity,float startSpeed){
        target = entity;
        speed = startSpeed;
        moveComponent = entity.GetComponent<MoveComponent>();
        tempY = moveComponent.pos.y;

    }

    public override void execute()
    {
        if(speedChange == 0){
            // Set on the first execute, so duration must be assigned before then. Example: start
            // speed 4 over 1 s gives 8 per second; a 0.1 s frame drops speed to 3.2 and lifts y by
            // 0.8 × 3.2 = 2.56.
            speedChange = speed / (duration/2);
            
        }
        float changeSpeed = speedChange * Time.deltaTime;
        speed = speed -( changeSpeed);
        Vector3 pos = moveComponent.pos + Vector3.up*(changeSpeed)*speed;
        moveComponent.pos = pos;
        moveComponent.commit();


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

    public void resetHero()
    {
        Vector3 pos = moveComponent.pos;
        pos.y = tempY;
        moveComponent.pos = pos;
        moveComponent.commit();
    }

}
