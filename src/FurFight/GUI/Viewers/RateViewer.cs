/*
 * Runs a three-panel rating dialog that always opens on the start panel. A bad or average rating
 * broadcasts the rating and moves to the feedback panel. A good rating broadcasts it and moves to
 * the rate-now panel. Confirming on either follow-up panel broadcasts one more global event,
 * either the typed feedback text or a rate-now request, and then hides the viewer.
 */
using UnityEngine;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Social;

namespace FurFight.GUI.Viewers {
    public sealed class RateViewer : BaseViewer {
        #region UnityMonoBehaviour
        [SerializeField] private GameObject startWindow;
        [SerializeField] private GameObject rateNowWindow;
        [SerializeField] private GameObject sendFeedbackWindow;
        [SerializeField] private UnityEngine.UI.InputField feedbackField;
        #endregion
        #region Methods
        public override void Show() {
            base.Show();
            // Each Show starts again on the start panel, whichever panel was open when the viewer
            // was last hidden.
            SetActiveWindow(startWindow);
        }
        #endregion
        #region Callbacks
        public void OnBadButtonClicked() {
            EventHolder.Dispatcher.Broadcast(GlobalEvents.RateUs, Rates.Bad);
            SetActiveWindow(sendFeedbackWindow);
        }
        public void OnAvarangeButtonClicked() {
            EventHolder.Dispatcher.Broadcast(GlobalEvents.RateUs, Rates.Avarange);
            SetActiveWindow(sendFeedbackWindow);
        }
        public void OnGoodButtonClicked() {
            EventHolder.Dispatcher.Broadcast(GlobalEvents.RateUs, Rates.Good);
            SetActiveWindow(rateNowWindow);
        }
        public void OnRateNowButtonClicked() {
            EventHolder.Dispatcher.Broadcast(GlobalEvents.RateNow);
            Hide();
        }
        public void OnSendFeedbackButtonClicked() {
            EventHolder.Dispatcher.Broadcast(GlobalEvents.SendFeedback, feedbackField.text);
            Hide();
        }
        public void OnCloseButtonClicked() {
            Hide();
        }
        #endregion
        #region Other methods
        /// <summary>
        /// All three panels are turned off before the given one is turned on, so when given one of
        /// them, only that panel stays visible.
        /// </summary>
        private void SetActiveWindow(GameObject window) {
            startWindow.SetActive(false);
            rateNowWindow.SetActive(false);
            sendFeedbackWindow.SetActive(false);
            window.SetActive(true);
        }
        #endregion
    }
}
