/*
 * Opens the task window. DoInit instantiates the TaskView prefab, puts it on the UI layer and
 * registers its TaskMediator; DoStart calls ShowScreenInsertion with false.
 */
using System;
using RSG;
using UnityEngine;
using Object = UnityEngine.Object;

public class TaskSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject view = Object.Instantiate(app.assetSystem.LoadGameObject("Task/Prefabs/TaskView"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<TaskMediator>());
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion(false);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
