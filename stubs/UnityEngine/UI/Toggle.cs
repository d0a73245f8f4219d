// Stand-in for Unity's UnityEngine.UI.Toggle and ToggleGroup: on/off state, change events, and one-on-at-a-time groups.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private bool isOnValue;
        private ToggleGroup groupValue;

        // Setting it registers the toggle with the group (while active) and, if on, turns the group's others off.
        public ToggleGroup group
        {
            get { return groupValue; }
            set
            {
                if (groupValue != null) groupValue.UnregisterToggle(this);
                groupValue = value;
                if (groupValue != null && IsActive())
                {
                    groupValue.RegisterToggle(this);
                    if (isOnValue) groupValue.NotifyToggleOn(this);
                }
            }
        }

        // Raises onValueChanged when the value changes. In an active group that does not allow switching
        // off, the last toggle on stays on; turning one on turns the group's others off.
        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                if (isOnValue == value) return;
                isOnValue = value;
                if (groupValue != null && IsActive())
                {
                    if (isOnValue || (!groupValue.AnyTogglesOn() && !groupValue.allowSwitchOff))
                    {
                        isOnValue = true;
                        groupValue.NotifyToggleOn(this);
                    }
                }
                if (isOnValue == value) onValueChanged.Invoke(isOnValue);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (groupValue != null)
            {
                groupValue.RegisterToggle(this);
                if (isOnValue) groupValue.NotifyToggleOn(this);
            }
        }

        protected override void OnDisable()
        {
            if (groupValue != null) groupValue.UnregisterToggle(this);
            base.OnDisable();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !interactable) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        private readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        public void RegisterToggle(Toggle toggle)
        {
            if (toggle != null && !toggles.Contains(toggle)) toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        // Turns off every other registered toggle that is still alive.
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var other in toggles.ToArray())
            {
                if (other != null && other != toggle) other.isOn = false;
            }
        }

        internal bool AnyTogglesOn()
        {
            return toggles.Exists(t => t != null && t.isOn);
        }
    }
}
