/// <summary>
/// 状态转移的条件
/// </summary>
public abstract class BaseCondition
{
	protected FSMComponent fsm;

	public BaseCondition(FSMComponent fsmComponent)
	{
		this.fsm = fsmComponent;
	}

	/// <summary>
	/// Subclasses read shared state machine data through fsm to decide.
	/// </summary>
	public abstract bool Test();
}
