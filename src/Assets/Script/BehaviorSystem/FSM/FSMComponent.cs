/*
 * Holds one battle entity, its battle data and one instance of each of the five states, keyed by
 * StateType. States, transitions and conditions all get this object, so they reach the entity, its
 * AIConfig and the shared target and chaseTime through it. The constructor builds all states first
 * and only then calls each OnInit, so every state can already look up the others.
 */
using System.Collections.Generic;

/// <summary>
/// 状态机组件,存储了状态机能够用到的数据
/// </summary>
public class FSMComponent : IData, IComp
{
	private BattleEntity roleEntity;

	private BattleData battleData;

	private Dictionary<StateType, State> states = new Dictionary<StateType, State>();

	public BaseEntity target;

	public float chaseTime;

	/// <summary>
	/// 先建好所有状态，再初始化它们(初始化时转移要通过 GetState 找到下一个状态)
	/// </summary>
	public FSMComponent(BattleEntity roleEntity, BattleData battleData)
	{
		this.roleEntity = roleEntity;
		this.battleData = battleData;
		this.states.Add(StateType.Enter, new EnterState(this));
		this.states.Add(StateType.Patrol, new PatrolState(this));
		this.states.Add(StateType.Chase, new ChaseState(this));
		this.states.Add(StateType.Escape, new EscapeState(this));
		this.states.Add(StateType.Death, new DeathState(this));
		foreach (State state in this.states.Values)
		{
			state.OnInit();
		}
	}

	public BattleEntity GetRoleEntity()
	{
		return this.roleEntity;
	}

	public BattleData GetBattleData()
	{
		return this.battleData;
	}

	public AIConfig GetAIConfig()
	{
		return this.roleEntity.aIConfig;
	}

	public State GetState(StateType stateType)
	{
		// All five StateType values are added in the constructor, so every StateType has an entry
		// here.
		return this.states[stateType];
	}
}
