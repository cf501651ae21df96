using System;
using System.Collections;
using RSG;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 下载网络图片为 Sprite
/// </summary>
public class ImageMsgCmd
{
    private GameApp app;

    public ImageMsgCmd(GameApp _app)
    {
        this.app = _app;
    }

    public IPromise<Sprite> Send(string url)
    {
        Promise<Sprite> promise = new Promise<Sprite>();
        app.StartCoroutine(LoadData(url, promise));
        return promise;
    }

    private IEnumerator LoadData(string url, Promise<Sprite> promise)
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
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(request.downloadHandler.data);
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            promise.Resolve(sprite);
        }
    }
}
