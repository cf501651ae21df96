// Unity stand-in: Component, Behaviour (enabled) and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] static GameObject constructingOwner;

        public Component() { gameObject = constructingOwner; }

        // A component of that type made for owner: its constructor already sees its gameObject (as in Unity).
        internal static Component Create(Type type, GameObject owner)
        {
            Component c;
            constructingOwner = owner;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { constructingOwner = null; }
            c.gameObject = owner;   // also when its field initializers made objects of their own first
            return c;
        }

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started, enableCalled;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject != null && gameObject.Live && awoken)
                {
                    if (value) Engine.Activate(this); else Engine.Deactivate(this, destroying: false);
                }
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject != null && gameObject.Live;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        // Runs the routine at once up to its first yield, then on later frames (see Engine).
        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
        public Coroutine StartCoroutine(string methodName) => Begin((IEnumerator)Engine.Call(this, methodName), methodName);

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!gameObject.Live)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(string methodName) { foreach (Coroutine co in coroutines.ToArray()) if (co.methodName == methodName) co.Stop(); }
        internal void StopAllCoroutines() { foreach (Coroutine co in coroutines.ToArray()) co.Stop(); }

        // Invoke: calls the named method (private or public) after the delay, on an engine frame.
        public void Invoke(string methodName, float time) => Engine.AddTimer(this, methodName, time);
        public void CancelInvoke() => Engine.CancelTimers(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelTimers(this, methodName);
    }
}
