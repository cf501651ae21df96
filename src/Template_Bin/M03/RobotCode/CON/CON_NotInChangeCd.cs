/*
 * Precondition returning the weapon component's NotInChangeCd result for the player this working
 * data controls.
 */
using UnityEngine;
public class CON_NotInChangeCd : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();             
        return workingData.player.GetComponent<WeaponComponent>().NotInChangeCd();
    }
}
