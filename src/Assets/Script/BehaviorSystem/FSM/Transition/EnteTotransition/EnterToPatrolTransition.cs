/// <summary>
/// Moves from Enter to Patrol once RoleCreateOverCondition sees the role's creation finished.
/// </summary>
public class EnterToPatrolTransition : BaseTransition
{
	public EnterToPatrolTransition(FSMComponent fsmComponent) : base(fsmComponent)
	{
		this.nextState = this.fsm.GetState(StateType.Patrol);
	}

	public override void OnInit()
	{
		this.conditions.Add(new RoleCreateOverCondition(this.fsm));
	}
}
