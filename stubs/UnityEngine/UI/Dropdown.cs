// Stand-in for Unity's UnityEngine.UI.Dropdown: the option list and the chosen index, with a change event.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }

            public string text { get; set; }
        }

        private List<OptionData> optionList = new List<OptionData>();
        private int valueIndex;
        private DropdownEvent onValueChangedEvent = new DropdownEvent();

        public List<OptionData> options
        {
            get { return optionList; }
            set { optionList = value ?? new List<OptionData>(); }
        }

        // Kept within the options (with none, setting does nothing); a change raises onValueChanged.
        public int value
        {
            get { return valueIndex; }
            set
            {
                if (optionList.Count == 0) return;
                value = Mathf.Clamp(value, 0, optionList.Count - 1);
                if (value == valueIndex) return;
                valueIndex = value;
                onValueChanged.Invoke(valueIndex);
            }
        }

        public DropdownEvent onValueChanged => onValueChangedEvent;
    }
}
