// Unity stand-in: EventSystem. Holds the input delivery used by the start (`player`) and the tests:
// a press, click or drag aimed at a GameObject reaches the handler interfaces on its components, as Unity's
// input module does after its raycast (the event bubbles up to the nearest parent that handles it).
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // The finger the stand-in presses with (the first touch on the device).
        const int Finger = 0;

        // A tap: IPointerClickHandler (a Button invokes onClick, a Toggle flips). False if nothing took it.
        public static bool Click(GameObject go)
        {
            return Send<IPointerClickHandler>(go, Pointer(go), (h, d) => h.OnPointerClick(d)) != null;
        }

        // Finger down / up on the object (the attack button, the joystick).
        public static bool PointerDown(GameObject go)
        {
            return Send<IPointerDownHandler>(go, Pointer(go), (h, d) => h.OnPointerDown(d)) != null;
        }

        public static bool PointerUp(GameObject go)
        {
            return Send<IPointerUpHandler>(go, Pointer(go), (h, d) => h.OnPointerUp(d)) != null;
        }

        // Drags source onto target: down, potential drag, begin drag and drag (to the target's position) on
        // source, then up on source, drop on target and end drag on source - Unity's order on release.
        public static bool Drag(GameObject source, GameObject target)
        {
            var data = Pointer(source);
            Vector2 end = Pointer(target).position;
            GameObject dragged = Press(source, data);
            if (dragged == null) return false;
            Move(dragged, data, end - data.position);
            Send<IPointerUpHandler>(source, data, (h, d) => h.OnPointerUp(d));
            Send<IDropHandler>(target, data, (h, d) => h.OnDrop(d));
            Send<IEndDragHandler>(dragged, data, (h, d) => h.OnEndDrag(d));
            return true;
        }

        // Drags the object by an offset (the joystick, the lobby's role rotation). The finger stays down for
        // holdSeconds of engine frames after the move (a held joystick steers meanwhile: a second by default), then lifts.
        public static bool DragBy(GameObject go, Vector2 delta, float holdSeconds = 1f)
        {
            var data = Pointer(go);
            GameObject dragged = Press(go, data);
            if (dragged == null) return false;
            Move(dragged, data, delta);
            if (holdSeconds > 0f) Engine.Run(holdSeconds);
            Send<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
            Send<IEndDragHandler>(dragged, data, (h, d) => h.OnEndDrag(d));
            return true;
        }

        // Finger down on go, then the drag starts on the nearest object that handles IDragHandler.
        static GameObject Press(GameObject go, PointerEventData data)
        {
            if (go == null || !go.activeInHierarchy) return null;
            Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
            GameObject dragged = Handler<IDragHandler>(go);
            if (dragged == null) return null;
            Send<IInitializePotentialDragHandler>(dragged, data, (h, d) => h.OnInitializePotentialDrag(d));
            Send<IBeginDragHandler>(dragged, data, (h, d) => h.OnBeginDrag(d));
            return dragged;
        }

        static void Move(GameObject dragged, PointerEventData data, Vector2 delta)
        {
            data.delta = delta;
            data.position = data.position + delta;
            Send<IDragHandler>(dragged, data, (h, d) => h.OnDrag(d));
        }

        // The event data of a finger on the object's screen position (UI sits on a screen-space overlay canvas).
        static PointerEventData Pointer(GameObject go)
        {
            Vector3 p = go != null ? go.transform.position : Vector3.zero;
            return new PointerEventData { pointerId = Finger, position = new Vector2(p.x, p.y) };
        }

        // Like ExecuteEvents.ExecuteHierarchy: the nearest object from go upwards with an active handler of T
        // gets the event on each of those handlers. Returns that object, or null.
        static GameObject Send<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call) where T : IEventSystemHandler
        {
            GameObject target = Handler<T>(go);
            if (target == null) return null;
            // Like Unity's event execution, an exception in a handler is logged and the input goes on.
            foreach (T handler in Handlers<T>(target))
            {
                try { call(handler, data); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return target;
        }

        static GameObject Handler<T>(GameObject go) where T : IEventSystemHandler
        {
            if (go == null || !go.activeInHierarchy) return null;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Length > 0) return t.gameObject;
            }
            return null;
        }

        // Disabled behaviours get no events.
        static T[] Handlers<T>(GameObject go)
        {
            return go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
        }
    }
}
