// Unity stand-in: Dropdown (options, AddOptions; choosing an option through value invokes onValueChanged).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        int m_Value;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public void AddOptions(List<string> options)
        {
            foreach (string text in options) this.options.Add(new OptionData(text));
        }

        // The chosen option's index (what a player's pick sets); kept within the options.
        public int value
        {
            get => m_Value;
            set
            {
                value = Mathf.Clamp(value, 0, options.Count - 1);
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
