/*
 * FSM condition whose Test returns false on every call, whatever the bound component's state.
 */
using UnityEngine;
public class CDCondition : BaseCondition
{
    public CDCondition(FSMComponent fsmComponent) : base(fsmComponent)
    {
        this.fsm = fsmComponent;
    }

    public override bool Test()
    {
        return false;
    }
}
