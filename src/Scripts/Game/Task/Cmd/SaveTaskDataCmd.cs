/*
 * Writes the whole TaskData as JSON to local storage under "task_info", the key GetTaskDataCmd
 * reads, then resolves synchronously with null.
 */
using RSG;

public class SaveTaskDataCmd : MsgCmd
{

    public SaveTaskDataCmd(GameApp _app) : base(_app)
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
        // TaskInfo.config is NonSerialized and is left out, which is why loading reattaches it.
        app.localStorageSystem.SetString("task_info", Newtonsoft.Json.JsonConvert.SerializeObject(app.appData.taskData));
        AppLog.Log("保存任务数据");
        promise.Resolve(null);
        return promise;
    }
}
