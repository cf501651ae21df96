/*
 * Loads the task list at startup, or builds it fresh from configuration. Send reads the
 * "task_info" JSON from local storage. If the JSON is there, it deserializes a TaskData and
 * reattaches each TaskInfo's config from app.configData.taskConfigs by Id, because config is not
 * written to JSON. If nothing is stored, it creates one TaskInfo per task config with zeroed
 * progress and saves at once through SaveTaskDataCmd. Either way it logs, sends an analytics event
 * and resolves the promise synchronously with null.
 */
using RSG;

public class GetTaskDataCmd : MsgCmd
{
    public GetTaskDataCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
       
        // A missing or empty string takes the fresh-build branch, so clearing this key starts
        // every task over.
        string taskJson = app.localStorageSystem.GetString("task_info");
        if (!string.IsNullOrEmpty(taskJson))
        {
            // The task list here comes wholly from the saved JSON; the loop below only reattaches
            // each config.
            app.appData.taskData = Newtonsoft.Json.JsonConvert.DeserializeObject<TaskData>(taskJson);
            //从配置里重新获取TaskConfig
            for (int k = 0; k < app.appData.taskData.taskInfos.Count; k++)
            {
                TaskInfo taskInfo = app.appData.taskData.taskInfos[k];
                taskInfo.config = app.configData.taskConfigs[taskInfo.Id];
            }
        }
        else
        {
            app.appData.taskData = new TaskData();
            //从配置拿TaskConfig列表生成TaskInfo类
            foreach (TaskConfig taskConfig in app.configData.taskConfigs.Values)
            {
                TaskInfo mainQuestInfo = new TaskInfo
                {
                    Id = taskConfig.ID,
                    config = taskConfig,
                    state = (int)TaskState.UnCompleted,
                    progress = new System.Collections.Generic.List<int>()
                };
                //初始化进度
                for (int j = 0; j < taskConfig.Conditions.Count; j++)
                {
                    mainQuestInfo.progress.Add(0);
                }
                mainQuestInfo.vedioCount = 0;
                mainQuestInfo.commit();
                //添加进列表
                app.appData.taskData.taskInfos.Add(mainQuestInfo);
            }
            new SaveTaskDataCmd(app).Send();
        }
       
        AppLog.Log("加载任务数据");
        app.cpsSystem.EventRequest("2013", "1");
        promise.Resolve(null);
        return promise;
    }
}
