using System;
using System.Collections;
using System.Text;
using RSG;
using UnityEngine.Networking;

/// <summary>
/// 下载网络文本
/// </summary>
public class TextMsgCmd
{
    private GameApp app;

    public TextMsgCmd(GameApp _app)
    {
        this.app = _app;
    }

    public IPromise<string> Send(string url)
    {
        Promise<string> promise = new Promise<string>();
        app.StartCoroutine(LoadData(url, promise));
        return promise;
    }

    private IEnumerator LoadData(string url, Promise<string> promise)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            AppLog.Log?.Invoke(request.error);
            promise.Reject(new Exception(request.error));
        }
        else
        {
            promise.Resolve(Encoding.UTF8.GetString(request.downloadHandler.data));
        }
    }
}
