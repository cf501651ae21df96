// LitJson replacement: JsonMapper.ToObject<T>, handed on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        /// <summary>Reads a JSON text into a T (public fields and properties by name; enums by number or name).</summary>
        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
