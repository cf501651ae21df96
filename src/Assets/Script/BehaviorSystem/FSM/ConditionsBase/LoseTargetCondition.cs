/*
 * Reports the chase as lost when the target is missing or dead, when the chase timer is negative
 * or past the configured ChaseTime, or when the target is beyond EscapeRange.
 */
using UnityEngine;
public class LoseTargetCondition : BaseCondition
{
	public LoseTargetCondition(FSMComponent fsmComponent) : base(fsmComponent)
	{
		this.fsm = fsmComponent;
	}

	public override bool Test()
	{
		if (this.fsm.target == null || this.fsm.chaseTime < 0f || this.fsm.target.GetComponent<CurrentAttributeComponent>().IsDead)
		{
			return true;
		}
		if (this.fsm.chaseTime > this.fsm.GetAIConfig().ChaseTime)
		{
			return true;
		}
		Vector3 pos = this.fsm.target.GetComponent<MoveComponent>().pos;
		Vector3 pos2 = this.fsm.GetRoleEntity().GetComponent<MoveComponent>().pos;
		// Comparing squared distances avoids a square root. An EscapeRange of 10 gives 100, so a
		// target 12 away (144) counts as lost.
		float sqrEscapeRange = this.fsm.GetAIConfig().EscapeRange * this.fsm.GetAIConfig().EscapeRange;
		return Vector3.SqrMagnitude(pos - pos2) > sqrEscapeRange;
	}
}
