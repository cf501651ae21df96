/// <summary>
/// Leads from Patrol to Escape with two conditions, HpEscapeCondition and HasFightTargetCondition,
/// both constructed with false.
/// </summary>
public class PatrolToEscapeTransition : BaseTransition
{
	public PatrolToEscapeTransition(FSMComponent fsmComponent) : base(fsmComponent)
	{
		this.nextState = this.fsm.GetState(StateType.Escape);
	}

	public override void OnInit()
	{
		this.conditions.Add(new HpEscapeCondition(this.fsm, false));
		this.conditions.Add(new HasFightTargetCondition(this.fsm, false));
	}
}
