/// <summary>
/// Leads from Chase to Escape, guarded by an HpEscapeCondition constructed with false.
/// </summary>
public class ChaseToEscapeTransition : BaseTransition
{
	public ChaseToEscapeTransition(FSMComponent fsmComponent) : base(fsmComponent)
	{
		this.nextState = this.fsm.GetState(StateType.Escape);
	}

	public override void OnInit()
	{
		this.conditions.Add(new HpEscapeCondition(this.fsm, false));
	}
}
