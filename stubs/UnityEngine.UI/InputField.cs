// Unity stand-in: InputField (text; a change invokes onValueChanged).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        string m_Text = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get => m_Text;
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                // Unlike Unity, this ignores character limits and content validation.
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
