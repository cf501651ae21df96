/// <summary>
/// Points this transition at the FSM's Chase state when constructed, and adds one
/// HpEscapeCondition, built with true, in OnInit.
/// </summary>
public class EscapeToChaseTransition : BaseTransition
{
	public EscapeToChaseTransition(FSMComponent fsmComponent) : base(fsmComponent)
	{
		this.nextState = this.fsm.GetState(StateType.Chase);
	}

	public override void OnInit()
	{
		this.conditions.Add(new HpEscapeCondition(this.fsm, true));
	}
}
