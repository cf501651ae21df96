/*
 * Checks whether the battle entity closest to the FSM's role is alive and within the AI config's
 * escape range, or beyond that range when opposite is set.
 */
using UnityEngine;
public class EnemyNearByCondition : BaseCondition
{
    bool opposite;
    public EnemyNearByCondition(FSMComponent fsmComponent,bool opposite=false) : base(fsmComponent)
    {
        this.opposite = opposite;
        fsm = fsmComponent;
    }

    protected bool IsBattleEntity(BaseEntity source, BaseEntity entity,float baseRange)
    {
        return entity is BattleEntity;
    }
    public override bool Test()
    {
        
        // The closest entity is searched with int.MaxValue as the range, so any distance
        // qualifies; a null or dead result fails the test in both modes.
        BaseEntity entity = fsm.GetBattleData().entityComponent.GetClosestBattleEntity(fsm.GetRoleEntity(), int.MaxValue);
        if (entity == null ||entity.GetComponent<CurrentAttributeComponent>().IsDead)
            return false;
        Vector3 epos = entity.GetComponent<MoveComponent>().pos;
        Vector3 pos = fsm.GetRoleEntity().GetComponent<MoveComponent>().pos;
        // Both sides are squared to avoid a square root: EscapeRange 5 gives 25, and an enemy 4
        // units away gives 16, so the normal test passes.
        float range = fsm.GetAIConfig().EscapeRange * fsm.GetAIConfig().EscapeRange;
        float v = Vector3.SqrMagnitude(epos - pos);
        // Both comparisons are strict, so an enemy exactly at EscapeRange fails both the normal
        // and the opposite test.
        if (!opposite)
            return v < range;
        return v > range;
    }
}
