/*
 * Holds a target state and a condition list, and reaches shared data through the FSMComponent;
 * OnInit does nothing by default.
 */
using System.Collections.Generic;

/// <summary>
/// 状态转移,所有条件都满足时转到下一个状态
/// </summary>
public abstract class BaseTransition
{
	protected FSMComponent fsm;

	public State nextState;

	public List<BaseCondition> conditions = new List<BaseCondition>();

	public BaseTransition(FSMComponent fsmComponent)
	{
		this.fsm = fsmComponent;
	}

	public virtual void OnInit()
	{
	}
}
