/// <summary>
/// Passes once the role's CurrentAttributeComponent reports IsCreateOver; it reads nothing else.
/// </summary>
public class RoleCreateOverCondition : BaseCondition
{
	public RoleCreateOverCondition(FSMComponent fsmComponent) : base(fsmComponent)
	{
		this.fsm = fsmComponent;
	}

	public override bool Test()
	{
		return this.fsm.GetRoleEntity().GetComponent<CurrentAttributeComponent>().IsCreateOver;
	}
}
