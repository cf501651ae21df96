/*
 * Condition that passes when the FSM's role entity has a CurrentAttributeComponent reporting
 * IsDead.
 */
using UnityEngine;
public class DeathCondition : BaseCondition
{
    public DeathCondition(FSMComponent fsmComponent) : base(fsmComponent)
    {
        fsm = fsmComponent;
    }
    public override bool Test()
    {
        return fsm.GetRoleEntity().GetComponent<CurrentAttributeComponent>().IsDead;
    }
}
