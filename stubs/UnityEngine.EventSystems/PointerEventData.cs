// Unity stand-in: PointerEventData (one finger's press, position and movement, handed to the handlers).
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        // The finger (touch id, 0 for the first finger on the device).
        public int pointerId { get; set; }
        // Screen position now, and its change since the last event.
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        // The camera of the canvas that was pressed; null for a screen-space overlay canvas (the stand-in's case).
        public Camera pressEventCamera { get; set; }
    }
}
