/*
 * Gathers the guide step screens. On init, it scans the direct children of its transform. Each
 * child that has a UIStepBase is stored by StepName and registered as a mediator with the owning
 * system.
 */
using RSG;
using System.Collections.Generic;
using UnityEngine;

public class GuideMediator : BaseMediator
{
    private Dictionary<string, UIStepBase> stepData = new Dictionary<string, UIStepBase>();
    public override IPromise DoInit()
    {
        var childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            var child = transform.GetChild(i).gameObject;
            UIStepBase stepBase = child.gameObject.GetComponent<UIStepBase>();
            if (stepBase != null)
            {
                // Dictionary.Add throws ArgumentException if two children share a StepName.
                // Grandchildren are not scanned.
                stepData.Add(stepBase.StepName, stepBase);
                system.AddMediator(stepBase);
            }
        }
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }
}
