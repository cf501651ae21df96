// Unity stand-in: ScrollRect (verticalNormalizedPosition; a scroll invokes onValueChanged with the position).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        // Unity's start position for a vertical list is the top (1).
        Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set
            {
                if (m_NormalizedPosition.y == value) return;
                m_NormalizedPosition = new Vector2(m_NormalizedPosition.x, value);
                onValueChanged.Invoke(m_NormalizedPosition);
            }
        }
    }
}
