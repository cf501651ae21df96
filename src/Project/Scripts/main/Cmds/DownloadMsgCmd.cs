/*
 * Downloads a URL with UnityWebRequest in a coroutine run on the app. It settles a promise with
 * the subclass's parsed result, or rejects it with the request error.
 */
using System;
using System.Collections;
using RSG;
using UnityEngine.Networking;

/// <summary>
/// 下载网络资源, 下载到的数据由子类转换成结果
/// </summary>
public abstract class DownloadMsgCmd<T>
{
    private GameApp app;

    protected DownloadMsgCmd(GameApp _app)
    {
        this.app = _app;
    }

    public IPromise<T> Send(string url)
    {
        Promise<T> promise = new Promise<T>();
        // The promise is returned at once and settles later, when the coroutine finishes.
        app.StartCoroutine(LoadData(url, promise));
        return promise;
    }

    protected abstract T Parse(byte[] data);

    private IEnumerator LoadData(string url, Promise<T> promise)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();

        // Both transport failures and HTTP error status codes reject the promise.
        if (request.isNetworkError || request.isHttpError)
        {
            AppLog.Log?.Invoke(request.error);
            promise.Reject(new Exception(request.error));
        }
        else
        {
            promise.Resolve(Parse(request.downloadHandler.data));
        }
    }
}
