/*
 * Loads the static game configuration into app.configData from configData.dat in the streaming
 * assets folder. When that path is a file on disk, it is read directly and the promise resolves at
 * once. When the path is a URL (it contains "://"), a coroutine downloads the bytes with
 * UnityWebRequest and deserializes them with BinaryFormatter. In that case the promise resolves
 * only after the download finishes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Linq;
using UnityEngine.Networking;
using RSG;
using Newtonsoft.Json;
using System.Collections;

public class GetConfigCmd : MsgCmd
{
    public GetConfigCmd(GameApp _app) : base(_app)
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
        var path = Path.Combine(UnityEngine.Application.streamingAssetsPath, "configData.dat");
        
        if (File.Exists(path))
        {
            app.configData = Serialize.Load<ConfigData>(path);
            promise.Resolve(null);
        }
        else if(!string.IsNullOrEmpty(path) && path.Contains("://"))
        {
            // The coroutine runs on the app's MonoBehaviour, and the promise stays pending until
            // LoadData resolves it.
            app.StartCoroutine(LoadData(path, promise));
        }
        return promise;
    }


   private IEnumerator LoadData(string path, Promise<object> promise)
    {
        Uri uri = new Uri(path);
        UnityWebRequest request = UnityWebRequest.Get(uri.AbsoluteUri);
        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            AppLog.Log?.Invoke(request.error);
        }
        else
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream(request.downloadHandler.data);
            app.configData = bf.Deserialize(ms) as ConfigData;
            promise.Resolve(null);
            // The event request is sent only after configData has been assigned and the promise
            // resolved.
            app.cpsSystem.EventRequest("2001", "1");
        }
    }


}
