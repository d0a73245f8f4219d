/*
 * Shows a yes/no prompt for a received notification and passes the user's answer to the caller's
 * callback. Show stores the data object and reveals the panel. Either button calls the stored
 * callback with true or false, then Hide clears the data and hides the panel, so the data lives
 * only from Show until the answer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace FurFight.GUI.Viewers {
    public class ReceivedNotificationView : MonoBehaviour {
        #region UnityMonoBehaviours
        [SerializeField] private GameObject objectsToHide;
        [SerializeField] private Text message;
        #endregion
        #region Fields
        private ReceivedNotificationViewData data;
        #endregion
        #region Methods
        public void Show(ReceivedNotificationViewData data) {
            // Null data is ignored, which leaves the panel and any data stored earlier unchanged.
            if(data == null) {
                return;
            }
            this.data = data;
            if(objectsToHide != null) {
                objectsToHide.SetActive(true);
            }

            // An empty message leaves the text from the previous notification in place.
            if(!string.IsNullOrEmpty(data.message) && message != null) {
                message.text = data.message;
            }
        }

        public void Hide() {
            data = null;
            if(objectsToHide != null) {
                objectsToHide.SetActive(false);
            }
        }

        public void OnYesButtonClicked() {
            if(data.userChoice != null) {
                data.userChoice(true);
            }
            else {
                Debug.LogError("Callback is null");
            }
            Hide();
        }

        public void OnNoButtonClicked() {
            if(data.userChoice != null) {
                data.userChoice(false);
            }
            else {
                Debug.LogError("Callback is null");
            }
            Hide();
        }

        #endregion

        #region Nested
        /// <summary>
        /// Pairs the prompt text with the answer callback; userChoice receives true from the yes
        /// button and false from the no button.
        /// </summary>
        public sealed class ReceivedNotificationViewData {
            public string message = string.Empty;
            public readonly Action<bool> userChoice;

            public ReceivedNotificationViewData(string message, Action<bool> userChoice) {
                this.message = message;
                this.userChoice = userChoice;
            }
        }
        #endregion
    }
}
