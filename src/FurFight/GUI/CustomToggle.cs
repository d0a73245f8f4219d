/*
 * Base for toggles that carry a typed value and raise Selected or Deselected with it when the
 * required Toggle changes state. The listener is attached on enable and cleared on disable.
 */
using FurFight.GUI.Viewers;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI
{
    [RequireComponent(typeof(Toggle))]
    public abstract class CustomToggle<T> : BaseViewer
    {
        [SerializeField]
        protected T toggleData = default(T);

        protected Toggle toggle;

        /// <summary>
        /// Empty default handlers let the events be raised when nothing has subscribed.
        /// </summary>
        public event Action<T> Selected = delegate { };
        public event Action<T> Deselected = delegate { };

        protected CustomToggle()
        {
        }

        #region MonoBehaviour

        private void OnEnable()
        {
            toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnDisable()
        {
            // This clears every runtime listener on the Toggle, not only the one added in
            // OnEnable.
            toggle.onValueChanged.RemoveAllListeners();
        }

        #endregion

        #region Module

        protected virtual void OnValueChanged(bool isOn)
        {
            if (isOn)
            {
                Selected(toggleData);
            }
            else
            {
                Deselected(toggleData);
            }
        }

        #endregion
    }
}
