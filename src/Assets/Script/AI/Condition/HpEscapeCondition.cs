/*
 * Decides whether the role should escape: hp below a configured percentage of max while more
 * players remain than MustFightCount; opposite negates the combined result.
 */
using UnityEngine;
public class HpEscapeCondition : BaseCondition
{
    private bool opposite = false;

    public HpEscapeCondition(FSMComponent fsmComponent,bool opposite = false) : base(fsmComponent)
    {
        this.fsm = fsmComponent;
        this.opposite = opposite;
    }

    public override bool Test()
    {
        // EscapeHp is a percentage: 30 with maxHpValue 200 gives a threshold of 60, so hp 50
        // passes.
        bool result= fsm.GetRoleEntity().GetComponent<CurrentAttributeComponent>().hp < fsm.GetAIConfig().EscapeHp/100.0f* fsm.GetRoleEntity().GetComponent<AttributeComponent>().maxHpValue;
        result &= fsm.GetAIConfig().MustFightCount < fsm.GetBattleData().entityComponent.players.Count;
        if (!opposite)
            return result;
        return !result;
    }
}
