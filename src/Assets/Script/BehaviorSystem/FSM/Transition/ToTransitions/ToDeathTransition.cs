/// <summary>
/// Leads to Death, guarded by DeathCondition; Chase, Escape and Patrol each add it first among
/// their transitions.
/// </summary>
public class ToDeathTransition : BaseTransition
{
	public ToDeathTransition(FSMComponent fsmComponent) : base(fsmComponent)
	{
		this.nextState = this.fsm.GetState(StateType.Death);
	}

	public override void OnInit()
	{
		this.conditions.Add(new DeathCondition(this.fsm));
	}
}
