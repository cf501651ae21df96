// Unity stand-in: Resources.Load gives a kept blank placeholder for the asked path (a prefab, sprite, atlas, text...).
namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Placeholders.Resource(typeof(T), path);
    }
}
