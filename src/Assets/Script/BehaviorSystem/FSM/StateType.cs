/// <summary>
/// 状态机的状态
/// </summary>
public enum StateType
{
	Enter,
	Patrol,
	Chase,
	Escape,
	Death
}
