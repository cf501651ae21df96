/// <summary>
/// Returns from Chase to Patrol once LoseTargetCondition reports the target lost.
/// </summary>
public class ChaseToPatrolTransition : BaseTransition
{
	public ChaseToPatrolTransition(FSMComponent fsmComponent) : base(fsmComponent)
	{
		this.nextState = this.fsm.GetState(StateType.Patrol);
	}

	public override void OnInit()
	{
		this.conditions.Add(new LoseTargetCondition(this.fsm));
	}
}
