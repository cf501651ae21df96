using System.IO;
using Newtonsoft.Json;

/// <summary>
/// 读取配置文件（json）
/// </summary>
public static class Serialize
{
    /// <summary>
    /// Reads the whole file as text and deserializes it with Json.NET into T.
    /// </summary>
    public static T Load<T>(string path)
    {
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
    }
}
