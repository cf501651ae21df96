// Unity stand-in: blank placeholders for the art that is not here (scene objects, prefabs, assets), the serialized
// fields Unity would have filled, and the views file (StreamingAssets/views.json) that gives them collections/values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class Placeholders
    {
        const int MaxDepth = 6;
        static readonly Dictionary<string, GameObject> sceneObjects = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), Object> resources = new Dictionary<(Type, string), Object>();
        static readonly Stack<Type> filling = new Stack<Type>();
        static JObject views;

        internal static void Reset() { sceneObjects.Clear(); resources.Clear(); filling.Clear(); }
        internal static void SceneLoaded() => sceneObjects.Clear();

        // A scene object asked by GameObject.Find (name or path "A/B"), made once and kept.
        internal static GameObject SceneObject(string path)
        {
            if (sceneObjects.TryGetValue(path, out GameObject kept) && kept) return kept;
            string[] parts = path.Trim('/').Split('/');
            GameObject go = parts.Length == 1
                ? new GameObject(parts[0], true, rect: true) { placeholder = true }
                : Child(GameObject.Find(string.Join("/", parts.Take(parts.Length - 1))), parts.Last());
            return sceneObjects[path] = go;
        }

        // Resources.Load: a prefab (GameObject, or a component on it) kept out of the scene, or a blank asset.
        internal static Object Resource(Type type, string path)
        {
            if (resources.TryGetValue((type, path), out Object kept) && kept) return kept;
            string name = path.Split('/').Last();
            Object found;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = new GameObject(name, false, rect: true) { placeholder = true };
                found = type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            else found = Asset(type, name);
            return resources[(type, path)] = found;
        }

        internal static Object Asset(Type type, string name)
        {
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        // A placeholder child, made under a placeholder (Transform.Find, serialized fields).
        internal static GameObject Child(GameObject parent, string name)
        {
            Transform existing = parent.transform.children.FirstOrDefault(c => c.name == name && !c.destroyed);
            if (existing != null) return existing.gameObject;
            var child = new GameObject(name, parent.inScene, rect: true) { placeholder = true };
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        // An abstract component type asked of a placeholder: its nearest concrete subclass.
        internal static Type Concrete(Type type)
            => type.Assembly.GetTypes().Where(t => !t.IsAbstract && type.IsAssignableFrom(t))
                   .OrderBy(t => Depth(t) - Depth(type)).ThenBy(t => t.Name).FirstOrDefault() ?? type;
        static int Depth(Type t) { int d = 0; for (; t != null; t = t.BaseType) d++; return d; }

        // A component added to a placeholder: serialized GameObject/Component fields get placeholder children
        // named after the field; the views file gives collections and values.
        internal static void Fill(Component c)
        {
            Type type = c.GetType();
            bool deep = filling.Count < MaxDepth && !filling.Contains(type);
            filling.Push(type);
            try
            {
                foreach (FieldInfo f in Serialized(type))
                {
                    JToken view = View(type, f);
                    if (view != null) f.SetValue(c, FromView(c.gameObject, f.Name, f.FieldType, view));
                    else if (deep && f.GetValue(c) == null && IsSceneRef(f.FieldType))
                        f.SetValue(c, Reference(Child(c.gameObject, f.Name), f.FieldType));
                }
            }
            finally { filling.Pop(); }
        }

        // Fields Unity serializes: public or [SerializeField], not static/readonly/[NonSerialized], of the game's types.
        internal static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != null && !IsStandIn(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        // What Unity's serialization gives every new component: empty arrays, lists and strings, [Serializable] objects.
        internal static void Defaults(Component c)
        {
            foreach (FieldInfo f in Serialized(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsSerializable && !typeof(Object).IsAssignableFrom(t)
                         && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        // A type of the Unity stand-in or the other replacements (not the game's own).
        internal static bool IsStandIn(Type t)
            => t.Assembly == typeof(Object).Assembly && t.Namespace != null
               && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("DG.") || t.Namespace == "DragonBones");

        static bool IsSceneRef(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

        static object Reference(GameObject go, Type type) => type == typeof(GameObject) ? go : (object)go.GetComponent(type);

        // ---- the views file ----
        // {"ComponentType.field": value}: for a collection of GameObjects/Components, a count of placeholder children
        // (named field0, field1...) or a list of their names; for a collection of assets (clips, sprites), a list of
        // names; otherwise a plain value converted to the field's type.
        static JToken View(Type type, FieldInfo f)
        {
            if (views == null)
            {
                string file = Path.Combine(Application.streamingAssetsPath, "views.json");
                views = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
            }
            for (Type t = type; t != null; t = t.BaseType)
                if (views.TryGetValue(t.Name + "." + f.Name, out JToken value)) return value;
            return null;
        }

        static object FromView(GameObject owner, string field, Type fieldType, JToken view)
        {
            Type element = fieldType.IsArray ? fieldType.GetElementType()
                : fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>) ? fieldType.GetGenericArguments()[0] : null;
            if (element == null || !typeof(Object).IsAssignableFrom(element))
                return typeof(Object).IsAssignableFrom(fieldType) ? Named(owner, fieldType, (string)view) : view.ToObject(fieldType);

            List<string> names = view.Type == JTokenType.Integer
                ? Enumerable.Range(0, (int)view).Select(i => field + i).ToList()
                : view.Values<string>().ToList();
            IList items = fieldType.IsArray ? Array.CreateInstance(element, names.Count) : (IList)Activator.CreateInstance(fieldType);
            for (int i = 0; i < names.Count; i++)
            {
                object item = Named(owner, element, names[i]);
                if (fieldType.IsArray) items[i] = item; else items.Add(item);
            }
            return items;
        }

        static object Named(GameObject owner, Type type, string name)
            => IsSceneRef(type) ? Reference(Child(owner, name), type) : Asset(type, name);
    }
}
