// Unity stand-in: the engine loop (stand-in only, not Unity API). Steps fixed frames and sends the messages
// Unity would (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), runs coroutines, Invoke timers,
// frame hooks (physics, tweens), end-of-frame destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();     // scene objects, in creation order
        static readonly List<Behaviour> enabled = new List<Behaviour>();       // active and enabled, in enable order
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly List<Action> hooks = new List<Action>();
        static long stamp;

        internal sealed class Timer
        {
            public MonoBehaviour owner; public string method; public float at;
        }

        // ---- stand-in API for the player and tests ----

        // A fresh world: every object, coroutine, timer and tween is dropped without messages; time restarts at 0.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); enabled.Clear(); coroutines.Clear(); timers.Clear(); destroys.Clear();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Placeholders.Reset();
            SceneManagement.SceneManager.Reset();
            DG.Tweening.DOTween.Reset();
            AndroidJavaObject.Reset();
        }

        // One frame of FrameTime seconds.
        public static void Step()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();

            foreach (Behaviour b in enabled.ToArray())
                if (!b.started && b.enableCalled)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
                }
            foreach (Behaviour b in enabled.ToArray()) if (b.started && b.enableCalled) Call(b, "Update");
            foreach (Coroutine co in coroutines.ToArray()) if (co.Ready()) co.Advance();
            RunTimers();
            foreach (Action hook in hooks.ToArray()) Guard(hook);
            foreach (Behaviour b in enabled.ToArray()) if (b.started && b.enableCalled) Call(b, "LateUpdate");

            foreach (var d in destroys.ToArray())
                if (d.at <= Time.time) { destroys.Remove(d); Object.DestroyNow(d.obj); }
            SceneManagement.SceneManager.EndOfFrame();
        }

        // Runs frames covering the given seconds (at least one).
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
            for (int i = 0; i < frames; i++) Step();
        }

        // Called once per frame after Update (physics trigger messages, tweens register themselves here).
        public static void AddFrameHook(Action hook) { if (!hooks.Contains(hook)) hooks.Add(hook); }

        // The active object named NAME (or whose path ends with "A/B", a part "row#N" being the N-th of the same-named
        // siblings); the most recently created or activated wins.
        public static GameObject FindForInput(string nameOrPath)
            => objects.Where(go => go.Live && PathMatches(go, nameOrPath)).OrderByDescending(go => go.activationStamp).FirstOrDefault();

        // ---- the world ----
        public static IEnumerable<GameObject> SceneObjects() => objects.Where(go => !go.destroyed);

        internal static void Register(GameObject go) { objects.Add(go); go.activationStamp = ++stamp; }
        internal static void Unregister(GameObject go) => objects.Remove(go);

        internal static GameObject FindActive(string nameOrPath)
        {
            for (int i = objects.Count - 1; i >= 0; i--)
                if (objects[i].Live && PathMatches(objects[i], nameOrPath)) return objects[i];
            return null;
        }

        static bool PathMatches(GameObject go, string path)
        {
            string[] parts = path.Trim('/').Split('/');
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || !NameMatches(t, parts[i])) return false;
            return !path.StartsWith("/") || t == null;
        }

        // "name#N": the N-th (from 1) of the same-named siblings in their order (rows made from one template).
        static bool NameMatches(Transform t, string part)
        {
            int hash = part.LastIndexOf('#');
            if (hash < 0 || !int.TryParse(part.Substring(hash + 1), out int n)) return t.name == part;
            string name = part.Substring(0, hash);
            return t.name == name && t.parent != null
                   && t.parent.children.Where(c => c.name == name && !c.destroyed).ToList().IndexOf(t) == n - 1;
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj) destroys.Add((obj, Time.time + delay));
        }

        // ---- lifecycle ----
        internal static void PropagateActivation(GameObject go, bool nowActive)
        {
            if (nowActive) go.activationStamp = ++stamp;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (nowActive) Activate(c);
                else if (c is Behaviour b) Deactivate(b, destroying: false);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) PropagateActivation(child.gameObject, nowActive);
        }

        // Awake once, then OnEnable when enabled (the object is active in the scene).
        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed || !b.gameObject.Live) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed || !b.gameObject.Live) return;
            }
            if (b.enabled && !b.enableCalled)
            {
                b.enableCalled = true;
                enabled.Add(b);
                Call(b, "OnEnable");
            }
        }

        internal static void Deactivate(Behaviour b, bool destroying)
        {
            if (b.enableCalled)
            {
                b.enableCalled = false;
                enabled.Remove(b);
                Call(b, "OnDisable");
            }
            if (b is MonoBehaviour mb && (destroying || !b.gameObject.Live)) mb.StopAllCoroutines();
            if (destroying)
            {
                if (b is MonoBehaviour owner) timers.RemoveAll(t => t.owner == owner);
                if (b.awoken) { b.awoken = false; Call(b, "OnDestroy"); }
            }
        }

        // ---- Invoke ----
        internal static void AddTimer(MonoBehaviour owner, string method, float delay)
            => timers.Add(new Timer { owner = owner, method = method, at = Time.time + delay });
        internal static void CancelTimers(MonoBehaviour owner, string method)
            => timers.RemoveAll(t => t.owner == owner && (method == null || t.method == method));

        static void RunTimers()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (t.at > Time.time + 1e-5f || !timers.Contains(t)) continue;
                timers.Remove(t);
                if (!t.owner.destroyed) Call(t.owner, t.method);
            }
        }

        // ---- messages by reflection, private or public, like Unity ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[(type, name, args)] = found;
        }

        // Calls a parameterless message if the target has it; returns what it returned.
        internal static object Call(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            return m == null ? null : Invoke(m, target, null);
        }

        // SendMessage: a one-argument method takes the value, else a parameterless one is called.
        internal static bool Message(object target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, 1);
            if (m != null) { Invoke(m, target, new[] { value }); return true; }
            m = Find(target.GetType(), name, 0);
            if (m != null) { Invoke(m, target, null); return true; }
            return false;
        }

        // Like Unity, an exception in a message is logged and the frame goes on.
        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        static void Guard(Action action)
        {
            try { action(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
