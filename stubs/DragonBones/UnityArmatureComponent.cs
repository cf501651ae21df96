// DragonBones stand-in: UnityArmatureComponent, the component of an armature object: its animation player
// (advanced in Update, on engine frames) and its event listeners, under both API names
// (AddDBEventListener/RemoveDBEventListener and the older AddEventListener/RemoveEventListener).
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        private readonly Dictionary<string, ListenerDelegate<EventObject>> listeners = new Dictionary<string, ListenerDelegate<EventObject>>();

        public UnityArmatureComponent()
        {
            animation = new Animation(this);
        }

        public Animation animation { get; }

        /// <summary>Adds a listener for events of this type (a listener already added is not added twice).</summary>
        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            listeners.TryGetValue(type, out ListenerDelegate<EventObject> current);
            foreach (System.Delegate d in current?.GetInvocationList() ?? new System.Delegate[0])
            {
                if (d.Equals(listener))
                {
                    return;
                }
            }
            listeners[type] = current + listener;
        }

        public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (listeners.TryGetValue(type, out ListenerDelegate<EventObject> current))
            {
                listeners[type] = current - listener;
            }
        }

        public void AddEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            AddDBEventListener(type, listener);
        }

        public void RemoveEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            RemoveDBEventListener(type, listener);
        }

        internal void Dispatch(string type, string name)
        {
            if (listeners.TryGetValue(type, out ListenerDelegate<EventObject> current) && current != null)
            {
                current(type, new EventObject { name = name });
            }
        }

        private void Update()
        {
            animation.Advance(Time.deltaTime);
        }
    }
}
