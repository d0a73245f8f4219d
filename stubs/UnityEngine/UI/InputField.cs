// Stand-in for Unity's UnityEngine.UI.InputField: the typed text, with change and end-of-edit events.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        private string textValue = string.Empty;
        private OnChangeEvent onValueChangedEvent = new OnChangeEvent();
        private SubmitEvent onEndEditEvent = new SubmitEvent();

        // Null reads back as an empty string; a change raises onValueChanged.
        public string text
        {
            get { return textValue; }
            set
            {
                value = value ?? string.Empty;
                if (value == textValue) return;
                textValue = value;
                onValueChanged.Invoke(textValue);
            }
        }

        public OnChangeEvent onValueChanged => onValueChangedEvent;

        // Raised when the player finishes editing (Pointer.Type).
        public SubmitEvent onEndEdit => onEndEditEvent;
    }
}
