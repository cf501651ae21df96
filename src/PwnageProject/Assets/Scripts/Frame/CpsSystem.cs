/*
 * Sends tracking events through the app's platform system. It also gathers battle key/value pairs
 * and sends them later as one JSON object event.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 打点统计：事件通过 PlatformSystem 上报到原生统计；战斗数据先收集，再合并成一条 json 上报。
/// </summary>
public class CpsSystem
{
    private BaseApp app;

    private Dictionary<string, string> _reportJson = new Dictionary<string, string>();

    public CpsSystem(BaseApp app)
    {
        this.app = app;
    }

    /// <summary>
    /// 上报事件
    /// </summary>
    public void EventRequest(string id, string value)
    {
        app.platformSystem.CpsReport(id, value);
    }

    /// <summary>
    /// 收集一项战斗数据
    /// </summary>
    public void AddData2ReportJson(string key, string value)
    {
        // A repeated key keeps only the last value.
        _reportJson[key] = value;
    }

    /// <summary>
    /// 把收集的战斗数据作为一个事件上报并清空
    /// </summary>
    public void ReportBattleAllData(string id)
    {
        // Nothing is sent when no data was gathered. Otherwise, kill=3 and time=60 go out as
        // {"kill":"3","time":"60"}, and the store is emptied.
        if (_reportJson.Count == 0)
        {
            return;
        }
        string json = JsonConvert.SerializeObject(_reportJson);
        EventRequest(id, json);
        _reportJson.Clear();
    }
}
