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
            // {"GameObject.Find": {"name": "Scene"}}: an object only that scene has; in the others Find gives null.
            if (View("GameObject.Find")?[path] is JToken scene && (string)scene != SceneManagement.SceneManager.GetActiveScene().name) return null;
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
                // {"Resources.Load": {"path": "ComponentType"}}: the game's component the prefab carries in the art (a
                // bullet prefab's BulletItemMediator, which answers CastPool's GetComponent<CastItemMediator>)
                if (View("Resources.Load")?[path] is JToken carried)
                    prefab.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType((string)carried)).First(t => t != null));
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
                // The editor ran Reset() when the art's component was added; the values it set were saved with the art.
                if (c is MonoBehaviour) Engine.Call(c, "Reset");
                Carrier(c);
                foreach (FieldInfo f in Serialized(type))
                {
                    JToken view = View(type, f);
                    if (view != null) f.SetValue(c, FromView(c.gameObject, f.Name, f.FieldType, view));
                    else if (deep && f.GetValue(c) == null && IsSceneRef(f.FieldType))
                        f.SetValue(c, Reference(Child(c.gameObject, f.Name), f.FieldType));
                }
                if (deep) ChildComponents(c);
            }
            finally { filling.Pop(); }
        }

        // {"ComponentType.gameObject": {"layer": "Player", "components": {"CapsuleCollider": {"isTrigger": false}}}}: the
        // object that carries the component in the art: its physics layer and the engine components on it (colliders),
        // with the values the art gave them.
        static void Carrier(Component c)
        {
            JObject art = null;
            for (Type t = c.GetType(); t != null && art == null; t = t.BaseType) art = View(t.Name + ".gameObject") as JObject;
            if (art == null) return;
            GameObject go = c.gameObject;
            if (art["layer"] != null) go.layer = LayerMask.NameToLayer((string)art["layer"]);
            if (!(art["components"] is JObject components)) return;
            foreach (JProperty made in components.Properties())
            {
                Type type = typeof(Object).Assembly.GetType("UnityEngine." + made.Name, true);
                Component component = go.GetComponent(type);
                foreach (JProperty value in ((JObject)made.Value).Properties())
                {
                    PropertyInfo property = type.GetProperty(value.Name);
                    property.SetValue(component, value.Value is JArray v
                        ? new Vector3((float)v[0], (float)v[1], (float)v[2])
                        : value.Value.ToObject(property.PropertyType));
                }
            }
        }

        // {"ComponentType": {"child": "ChildComponentType", ...}}: the component's own children that carry components
        // the code looks up (GuideMediator's steps), inactive until the code shows them.
        static void ChildComponents(Component c)
        {
            if (!(View(c.GetType(), null) is JObject children)) return;
            foreach (JProperty child in children.Properties())
            {
                GameObject go = Child(c.gameObject, child.Name);
                go.SetActive(false);
                go.AddComponent(c.GetType().Assembly.GetType((string)child.Value, true));
            }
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
        // (named field0, field1...) or a list of their names; for one GameObject/Component, a count of its placeholder
        // children; for a collection of assets (clips, sprites), a list of names; otherwise a plain value converted
        // to the field's type.
        static JToken View(Type type, FieldInfo f)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (View(f == null ? t.Name : t.Name + "." + f.Name) is JToken value) return value;
            return null;
        }

        static JToken View(string key)
        {
            if (views == null)
            {
                string file = Path.Combine(Application.streamingAssetsPath, "views.json");
                views = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
            }
            return views.TryGetValue(key, out JToken value) ? value : null;
        }

        static object FromView(GameObject owner, string field, Type fieldType, JToken view)
        {
            Type element = fieldType.IsArray ? fieldType.GetElementType()
                : fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>) ? fieldType.GetGenericArguments()[0] : null;
            if (element == null && IsSceneRef(fieldType) && (view.Type == JTokenType.Integer || view.Type == JTokenType.Array))
            {
                // One object whose children the code walks (GetChild): N placeholder children named field0, field1...,
                // or the children listed (names, or {"name": N, "active": false} as below)
                GameObject parent = Child(owner, field);
                if (view.Type == JTokenType.Array)
                    foreach (JToken entry in view.Children())
                        if (entry.Type == JTokenType.Object) Placed(parent, typeof(GameObject), entry, field); else Child(parent, (string)entry);
                else for (int i = 0; i < (int)view; i++) Child(parent, field + i);
                return Reference(parent, fieldType);
            }
            if (element == null && IsSceneRef(fieldType) && view.Type == JTokenType.Object)
                return Placed(owner, fieldType, view, field);
            if (element == null || !typeof(Object).IsAssignableFrom(element))
                return typeof(Object).IsAssignableFrom(fieldType) ? Named(owner, fieldType, (string)view) : view.ToObject(fieldType);

            // an element may also be {"name": N, "position": [x, y, z], "active": false}: a child at that local position
            // (spawn points), hidden until the code shows it
            List<JToken> entries = view.Type == JTokenType.Integer
                ? Enumerable.Range(0, (int)view).Select(i => (JToken)(field + i)).ToList()
                : view.Children().ToList();
            IList items = fieldType.IsArray ? Array.CreateInstance(element, entries.Count) : (IList)Activator.CreateInstance(fieldType);
            for (int i = 0; i < entries.Count; i++)
            {
                JToken entry = entries[i];
                object item = entry.Type == JTokenType.Object ? Placed(owner, element, entry, field + i) : Named(owner, element, (string)entry);
                if (fieldType.IsArray) items[i] = item; else items.Add(item);
            }
            return items;
        }

        // {"name": N, "position": [x, y, z], "active": false}: the named child (the field's name if none) at that local
        // position, hidden until the code shows it (as the art keeps a panel inactive).
        static object Placed(GameObject owner, Type type, JToken entry, string defaultName)
        {
            object item = Named(owner, type, (string)entry["name"] ?? defaultName);
            Transform t = (item as GameObject)?.transform ?? ((Component)item).transform;
            if (entry["position"] is JArray p) t.localPosition = new Vector3((float)p[0], (float)p[1], (float)p[2]);
            if (entry["active"] != null) t.gameObject.SetActive((bool)entry["active"]);
            return item;
        }

        // A path "A/B" places the object under its parent in the art (a button inside the group the code hides).
        static object Named(GameObject owner, Type type, string name)
            => IsSceneRef(type) ? Reference(name.Split('/').Aggregate(owner, Child), type) : Asset(type, name);
    }
}
