// Unity stand-in: Instantiate's copy of an object with its children and components. Serialized field values are
// copied; references into the copied hierarchy point at the copies, like Unity. A copy of a placeholder is one too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Copier
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject Copy(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);

            if (parent != null) root.transform.SetParent(parent, false);
            else
            {
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
            }

            foreach (GameObject go in map.Values.OfType<GameObject>()) { go.inScene = true; Engine.Register(go); }
            if (root.Live) Engine.PropagateActivation(root, true);
            return root;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false, source.transform is RectTransform)
            {
                placeholder = source.placeholder, layer = source.layer, tag = source.tag,
            };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            Transform from = source.transform, to = copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            if (from is RectTransform r) { ((RectTransform)to).sizeDelta = r.sizeDelta; ((RectTransform)to).pivot = r.pivot; }

            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                Component made = Component.Create(c.GetType(), copy);
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in from.children.Where(t => !t.destroyed))
                CopyTree(child.gameObject, map).transform.SetParent(to, false);
            return copy;
        }

        // The game's components: the fields Unity serializes. Stand-in components: their plain state (values,
        // strings, object references), not their runtime lists and events (Unity doesn't copy runtime listeners).
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Placeholders.Serialized(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            for (Type t = from.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                if (!Placeholders.IsStandIn(t) || t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, Remap(f.GetValue(from), map));
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
            => value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy, whereas Unity's serializer turns a null field
            // of a serializable class into a fresh instance with default values.
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object) return Remap(value, map);
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            // Nested serializable objects are copied only down to depth 8; deeper ones, and
            // objects of other classes, are shared with the original rather than copied, whereas
            // Unity copies serializable classes down to its depth limit of 10.
            if (type.IsSerializable && depth < 8 && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Fields))
                        if (!f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
