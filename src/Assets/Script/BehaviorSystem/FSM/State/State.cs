/*
 * Base class for state machine states. Each state holds the shared FSMComponent and an ordered
 * list of outgoing transitions. Its virtual lifecycle hooks do nothing unless a subclass overrides
 * them.
 */
using System.Collections.Generic;

/// <summary>
/// 状态机的状态
/// </summary>
public abstract class State
{
	protected FSMComponent fsm;

	//离开本状态的转移,按顺序检查
	public List<BaseTransition> transitions = new List<BaseTransition>();

	public State(FSMComponent fSMComponent)
	{
		this.fsm = fSMComponent;
	}

	public virtual void OnInit()
	{
	}

	public virtual void OnEnter()
	{
	}

	public virtual void OnExecute()
	{
	}

	public virtual void OnExit()
	{
	}
}
