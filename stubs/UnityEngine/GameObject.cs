// Unity stand-in: GameObject (components, active state, Find, SendMessage, placeholders for missing art).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        internal bool inScene;            // false for prefab assets (Resources.Load): no messages, not found by Find
        internal bool placeholder;        // made for art that is not here (see Placeholders)
        internal bool dontDestroyOnLoad;
        internal long activationStamp;    // when it was created or last became active (for Engine.FindForInput)

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene, bool rect = false)
        {
            this.name = name;
            this.inScene = inScene;
            components.Add(Component.Create(rect ? typeof(RectTransform) : typeof(Transform), this));
            if (inScene) Engine.Register(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// This stub has no range check, unlike Unity, which only accepts layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is kept as the tag in this stub, unlike Unity, which throws for a tag that is
        /// not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => inScene && !destroyed && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = Live;
            active = value;
            if (Live != before) Engine.PropagateActivation(this, !before);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform)) return transform.MakeRect();
            // An abstract type is swapped here for its nearest concrete subclass, whereas Unity
            // refuses to add an abstract component.
            if (type.IsAbstract) type = Placeholders.Concrete(type);
            Component c = Component.Create(type, this);
            components.Add(c);
            Placeholders.Defaults(c);
            if (placeholder) Placeholders.Fill(c);
            if (Live) Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        // On a placeholder, a missing component is added (the art would have had it).
        internal Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            if (placeholder && typeof(Component).IsAssignableFrom(type)) return AddComponent(type);
            return null;
        }

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T found = Search<T>(this, includeInactive).FirstOrDefault();
            // On a placeholder with no match in its hierarchy, this falls back to GetComponent,
            // which adds the component; Unity would return null.
            if (found == null && placeholder) return GetComponent<T>();
            return found;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Search<T>(this, includeInactive).ToArray();

        static IEnumerable<T> Search<T>(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy && go.inScene) yield break;
            foreach (Component c in go.components) if (c is T t && !c.destroyed) yield return t;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (T t in Search<T>(child.gameObject, includeInactive)) yield return t;
        }

        internal void RemoveComponent(Component c)
        {
            if (!components.Contains(c)) return;
            if (c is Behaviour b) Engine.Deactivate(b, destroying: true);
            components.Remove(c);
            c.destroyed = true;
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is Behaviour && !c.destroyed) received |= Engine.Message(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        // ---- finding ----
        // An active object of that name (or path "A/B"); when none exists, a kept placeholder (the scene's missing art).
        public static GameObject Find(string name) => Engine.FindActive(name) ?? Placeholders.SceneObject(name);

        internal void DestroyHierarchy()
        {
            if (destroyed) return;
            if (Live) Engine.PropagateActivation(this, false);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyHierarchy();
            foreach (Component c in components)
            {
                if (c is Behaviour b) Engine.Deactivate(b, destroying: true);
                c.destroyed = true;
            }
            transform.Detach();
            destroyed = true;
            Engine.Unregister(this);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
