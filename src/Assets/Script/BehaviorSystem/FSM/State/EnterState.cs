/// <summary>
/// Initial state: entry clears all role status flags, and its single transition moves to Patrol
/// once the role's creation has finished.
/// </summary>
public class EnterState : State
{
	public EnterState(FSMComponent fSMComponent) : base(fSMComponent)
	{
	}

	public override void OnInit()
	{
		this.transitions.Add(new EnterToPatrolTransition(this.fsm));
		foreach (BaseTransition transitionBase in this.transitions)
		{
			transitionBase.OnInit();
		}
	}

	public override void OnEnter()
	{
		this.fsm.GetRoleEntity().GetComponent<RoleStatusComponent>().cleanAll();
	}

	public override void OnExecute()
	{
	}

	public override void OnExit()
	{
	}
}
