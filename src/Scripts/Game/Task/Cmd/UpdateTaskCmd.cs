/*
 * Advances task progress for a game event. Send expects args as (TaskConditionType, int param, int
 * value), each unboxed exactly. It adds value to each condition slot, in every task, whose type
 * and param match and whose progress is still below its target. It then fires TASK_LIST_CHANGE,
 * commits and saves, even when nothing matched.
 */
using RSG;

public class UpdateTaskCmd : MsgCmd
{
    public UpdateTaskCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "api/doSgin";
    }

    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        TaskConditionType conditionType = (TaskConditionType)args[0];
        int param = (int)args[1];
        int value = (int)args[2];
        for (int i = 0; i < app.appData.taskData.taskInfos.Count; i++)
        {
            TaskInfo taskInfo = app.appData.taskData.taskInfos[i];
            for (int j = 0; j < taskInfo.config.Conditions.Count; j++)
            {
                if (conditionType == taskInfo.config.Conditions[j] && taskInfo.config.ConditionParams[j] == param && taskInfo.progress[j] < taskInfo.config.ConditionValues[j])
                {
                    // One add can pass the target: progress 8 toward 10 plus 5 gives 13.
                    // isComplete still counts it as met, and later calls skip this slot.
                    taskInfo.progress[j] += value;
                    taskInfo.changeProgress();
                    taskInfo.commit();
                }
            }
        }
        app.appData.taskData.TaskListChange();
        app.appData.taskData.commit();
        new SaveTaskDataCmd(app).Send();
        promise.Resolve(null);
        return promise;
    }
}
