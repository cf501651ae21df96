/// <summary>
/// Leads from Patrol to Chase with two conditions: EnemyNearByCondition with false and
/// HpEscapeCondition with true.
/// </summary>
public class PatrolToChaseTransition : BaseTransition
{
	public PatrolToChaseTransition(FSMComponent fsmComponent) : base(fsmComponent)
	{
		this.nextState = this.fsm.GetState(StateType.Chase);
	}

	public override void OnInit()
	{
		this.conditions.Add(new EnemyNearByCondition(this.fsm, false));
		this.conditions.Add(new HpEscapeCondition(this.fsm, true));
	}
}
