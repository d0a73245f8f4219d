/*
 * Shows a progress indicator while a purchase runs, then the result message. Show resets the view
 * and subscribes to the purchase-result event. The handler swaps the indicator for the message
 * text and passes Hide to DelayedCall with a two-second delay.
 */
using UnityEngine;
using UnityEngine.UI;


using FurFight.Framework.EventSystem;


namespace FurFight.GUI
{
    /// <summary>
    /// Purchases progress viewer.
    /// </summary>
    public sealed class PurchasesProgressViewer : Viewers.BaseViewer
    {
        private const float RESULT_MESSAGE_DELAY = 2f;


        #region fields

        [SerializeField]
        private Text resultText;

        [SerializeField]
        private GameObject progress;

        #endregion




        private void OnDestroy ()
        {
            // The result listener added in Show is removed here when the viewer is destroyed.
            EventHolder.Dispatcher.RemoveListener<string> (GlobalEvents.PuchaseResultGot, OnPurchaseResultGot);
        }


        public override void Show ()
        {
            base.Show ();

            progress.SetActive (true);

            resultText.text = string.Empty;
            resultText.gameObject.SetActive (false);

            EventHolder.Dispatcher.AddListener<string> (GlobalEvents.PuchaseResultGot, OnPurchaseResultGot);
        }



        private void OnPurchaseResultGot (string message)
        {
            progress.SetActive (false);
            resultText.gameObject.SetActive (true);

            resultText.text = message;

            this.DelayedCall (RESULT_MESSAGE_DELAY, Hide);
        }
    }
}
