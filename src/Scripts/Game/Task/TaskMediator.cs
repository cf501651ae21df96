/*
 * Runs the task window: the activity progress bar, the fixed active-task slots and a sorted,
 * pooled list of normal task rows. DoInit registers for ACTIVE_CHANGE and TASK_LIST_CHANGE on the
 * shared TaskData, binds active tasks to activeItems and builds the list. DoStart sizes the bar.
 * OnListChange reuses existing TaskItemMediator rows by index and instantiates ItemPrefab only
 * when more rows are needed.
 */
using System;
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class TaskMediator : BaseMediator
{
    public Button btnClose;
    public RectTransform ActivePro;

    public ActiveItemMediator[] activeItems;
    private List<TaskItemMediator> itemMediators;
    public RectTransform TaskContent;
    public GameObject ItemPrefab;
   
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(btnClose, OnCloseClick);
        regist(app.appData.taskData, TaskData.ACTIVE_CHANGE, OnActiveChange);
        regist(app.appData.taskData, TaskData.TASK_LIST_CHANGE, OnListChange);
        itemMediators = new List<TaskItemMediator>();
        InitActiveTask();
        OnListChange();
        return base.DoInit();
    }
    public override IPromise DoStart()
    {       
        OnActiveChange();      
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(ItemPrefab);
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnCloseClick()
    {
        stage.RemoveBean(system);
    }

    private void OnActiveChange(object[] obj = null)
    {
        Vector2 sizeDelta = ActivePro.sizeDelta;
        // The bar fills linearly up to 300 activity and then stays full; for example 150 gives a
        // rate of 0.5 and a width of 215.
        float rate = Mathf.Min(app.appData.taskData.currentActive/300f,1f);
        sizeDelta.x = 430 * rate;
        ActivePro.sizeDelta = sizeDelta;
    }

    private void OnListChange(object[] obj = null)
    {
        // Every row is detached and then reattached in sorted order, which sets the sibling order
        // inside TaskContent.
        TaskContent.DetachChildren();
        List<TaskInfo> taskList = app.appData.taskData.taskInfos.FindAll(task => task.config.Type == TaskType.Normal);

        // The order is: not fully rewarded before fully rewarded, complete before incomplete, more
        // video claims first, lower state first, then lower Id. For example, a complete unclaimed
        // task sorts ahead of an incomplete one because c1 = 0 - 1.
        taskList.Sort((a, b) =>
        {
            int c1 = a.IsAllRewarded() - b.IsAllRewarded();
            if (c1 == 0)
            {
                //已领取的排后面
                c1 = b.isComplete() - a.isComplete();
                if (c1 == 0)
                {
                    c1 = b.vedioCount - a.vedioCount;
                    if(c1 == 0)
                    {
                        //两个都未完成或都已完成按状态正序排
                        c1 = a.state - b.state;
                        if (c1 == 0)
                        {
                            return a.Id - b.Id;
                        }
                    }
                }
            }

            return c1;

        });

        for (int i = 0; i < taskList.Count; i++)
        {
            TaskItemMediator item;
            if (itemMediators.Count > i)
            {
                item = itemMediators[i];
            }
            else
            {
                item = Instantiate(ItemPrefab).GetComponent<TaskItemMediator>();
                system.AddMediator(item);
                itemMediators.Add(item);
            }
            item.taskInfo = taskList[i];
            item.transform.SetParent(TaskContent);
            // Scale is reset after SetParent, which keeps world scale by default and so can leave
            // an altered local scale.
            item.transform.localScale = Vector3.one;
        }
    }

    private void InitActiveTask()
    {
        List<TaskInfo> taskList = app.appData.taskData.taskInfos.FindAll(task => task.config.Type == TaskType.Active);

        // activeItems must have at least as many slots as there are Active tasks; slot i takes the
        // i-th Active task in list order.
        for (int i = 0; i < taskList.Count; i++)
        {
            system.AddMediator(activeItems[i]);
            activeItems[i].SetTaskInfo(taskList[i],i);
        }
    }
}
