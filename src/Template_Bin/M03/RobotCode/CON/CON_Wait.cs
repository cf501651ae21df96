/*
 * Precondition that passes while the working data's waitTime is still above zero.
 */
using UnityEngine;
public class CON_Wait : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();        
        return workingData.waitTime > 0;
    }
}
