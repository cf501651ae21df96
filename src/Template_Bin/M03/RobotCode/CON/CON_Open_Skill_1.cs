/*
 * Passes once the seconds elapsed since the battle's startTime, by the local clock, exceed
 * skillOpenTimes[1]; 30.5 against 30 passes.
 */
using UnityEngine;
using System;
public class CON_Open_Skill_1 : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();        
        return (DateTime.Now - workingData.battleData.startTime).TotalSeconds > workingData.skillOpenTimes[1];
    }
}
