/*
 * Shows the round countdown: while enabled, it subscribes to UpdateCountdownTimer round events and
 * writes the seconds left into a text label.
 */
using FurFight.Framework.EventSystem;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers
{
    public sealed class CountdownViewer : BaseViewer
    {
        [SerializeField]
        private Text countdownText;

        /// <summary>
        /// The subscription follows OnEnable and OnDisable, so a disabled viewer gets no updates
        /// and leaves no listener registered.
        /// </summary>
        private void OnEnable()
        {
            RoundEventHolder.Dispatcher.AddListener<int>(RoundEvents.UpdateCountdownTimer, OnTimeChange);
        }

        private void OnDisable()
        {
            RoundEventHolder.Dispatcher.RemoveListener<int>(RoundEvents.UpdateCountdownTimer, OnTimeChange);
        }

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

        // Private area

        private void OnTimeChange(int secondsLeft)
        {
            countdownText.text = string.Empty + secondsLeft;
        }
    }
}
