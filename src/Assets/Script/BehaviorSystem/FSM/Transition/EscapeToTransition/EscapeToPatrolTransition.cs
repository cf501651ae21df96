/// <summary>
/// Leads from Escape to Patrol, guarded by a HasFightTargetCondition constructed with false.
/// </summary>
public class EscapeToPatrolTransition : BaseTransition
{
	public EscapeToPatrolTransition(FSMComponent fsmComponent) : base(fsmComponent)
	{
		this.nextState = this.fsm.GetState(StateType.Patrol);
	}

	public override void OnInit()
	{
		this.conditions.Add(new HasFightTargetCondition(this.fsm, false));
	}
}
