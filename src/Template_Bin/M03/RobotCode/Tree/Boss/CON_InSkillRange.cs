/*
 * Precondition that passes when isInSkillRange reports the player's MoveComponent as inside the
 * warning component's skill range.
 */
using UnityEngine;

/*已经在警戒区内*/
public class CON_InSkillRange : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        var workingData = wData.As<AIEntityWorkingData>();
        var moveComponent = workingData.player.GetComponent<MoveComponent>();
        return workingData.battleData.warnComponent.isInSkillRange(moveComponent);
    }
}
