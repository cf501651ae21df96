/*
 * Holds every TaskInfo and the daily activity total shared by the task screens and commands.
 * Setting currentActive to a new value fires ACTIVE_CHANGE, and TaskListChange fires
 * TASK_LIST_CHANGE on request. GetTaskById returns the first task with that Id, or null if there
 * is none. GetTaskByCondition returns all tasks that have the given condition in any slot.
 */
using System;
using System.Collections.Generic;

public class TaskData : IData
{
    public static string ACTIVE_CHANGE = "active-change";
    public static string TASK_LIST_CHANGE = "task-list-change";

    int _currentActive;
    public int currentActive
    {
        get { return _currentActive; }
        set
        {
            if (_currentActive != value)
            {
                _currentActive = value;
                changeProperty(ACTIVE_CHANGE);
            }
        }
    }
    public List<TaskInfo> taskInfos = new List<TaskInfo>();

   
    public TaskData()
    {
    }

    public TaskInfo GetTaskById(int id)
    {
        return taskInfos.Find(task => task.Id == id);
    }

    public List<TaskInfo> GetTaskByCondition(TaskConditionType conditionType)
    {
        return taskInfos.FindAll(task => task.config.Conditions.IndexOf(conditionType) >= 0);
    }

    public bool HasCompletedTask()
    {
        // True when any task can be claimed, either normally or by video.
        return taskInfos.Find(task => task.CanNormalReward() || task.CanVedioReward()) != null;
    }

    public void TaskListChange()
    {
        changeProperty(TASK_LIST_CHANGE);
    }

    /// <summary>
    /// This writes the backing field, so no ACTIVE_CHANGE fires, and nothing is saved here; callers
    /// persist through SaveTaskDataCmd.
    /// </summary>
    public void Reset()
    {
        _currentActive = 0;
        for (int i = 0; i < taskInfos.Count; i++)
        {
            TaskInfo taskInfo = taskInfos[i];
            taskInfo.state = (int)TaskState.UnCompleted;
            for (int j = 0; j < taskInfo.progress.Count; j++)
            {
                taskInfo.progress[j] = 0;
            }
            taskInfo.vedioCount = 0;
            taskInfo.commit();
        }
    }
}
