// Unity stand-in: trigger and collision messages. Once per frame (an Engine frame hook) every pair of enabled
// colliders that meet is found; OnTriggerEnter/Stay/Exit(Collider) go to both sides when one of them is a
// trigger, OnCollisionEnter(Collision) when neither is.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsContacts
    {
        static bool hooked;
        static Dictionary<(int, int), (Collider, Collider)> touching = new Dictionary<(int, int), (Collider, Collider)>();

        // Called when a collider is made: the first one registers the frame hook.
        internal static void Ensure()
        {
            if (hooked) return;
            hooked = true;
            Engine.AddFrameHook(Step);
        }

        static void Step()
        {
            List<Collider> colliders = Physics.ActiveColliders(-1);
            var shapes = new Shape[colliders.Count];
            for (int i = 0; i < colliders.Count; i++) shapes[i] = colliders[i].WorldShape();

            var now = new Dictionary<(int, int), (Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Shape.Overlap(shapes[i], shapes[j])) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    now[ia < ib ? (ia, ib) : (ib, ia)] = (a, b);
                }
            }

            var previous = touching;
            touching = now;
            foreach (var pair in now)
            {
                (Collider a, Collider b) = pair.Value;
                bool trigger = a.isTrigger || b.isTrigger;
                bool stays = previous.ContainsKey(pair.Key);
                if (trigger) Send(a, b, stays ? "OnTriggerStay" : "OnTriggerEnter", false);
                else if (!stays) Send(a, b, "OnCollisionEnter", true);
            }
            foreach (var pair in previous)
            {
                if (now.ContainsKey(pair.Key)) continue;
                (Collider a, Collider b) = pair.Value;
                if (a.isTrigger || b.isTrigger) Send(a, b, "OnTriggerExit", false);
            }
        }

        // Both sides hear of the other, as long as they are still there.
        static void Send(Collider a, Collider b, string message, bool collision)
        {
            if (a != null && b != null && a.gameObject.Live)
                a.gameObject.SendMessage(message, collision ? new Collision(b) : (object)b, SendMessageOptions.DontRequireReceiver);
            if (a != null && b != null && b.gameObject.Live)
                b.gameObject.SendMessage(message, collision ? new Collision(a) : (object)a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
