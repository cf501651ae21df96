/*
 * Tests whether the FSM currently holds a fight target; opposite inverts it, so true then means
 * the target is null.
 */
using UnityEngine;
using UnityEngine.Events;
public class HasFightTargetCondition : BaseCondition
{
    bool opposite;
    public HasFightTargetCondition(FSMComponent fsmComponent,bool opposite=false) : base(fsmComponent)
    {
        this.opposite = opposite;
        this.fsm = fsmComponent;
    }

    public override bool Test()
    {
        if(!this.opposite)
            return fsm.target != null;
        return fsm.target == null;
    }
}
