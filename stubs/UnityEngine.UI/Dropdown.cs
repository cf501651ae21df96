// Unity stand-in: Dropdown (options, AddOptions, onValueChanged). No input line picks an option.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        // The option's label is art: the stand-in keeps only the option.
        public class OptionData
        {
            public OptionData(string text) { }
        }

        public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public void AddOptions(List<string> options)
        {
            foreach (string text in options) this.options.Add(new OptionData(text));
        }
    }
}
