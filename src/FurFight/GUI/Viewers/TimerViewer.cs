/*
 * Shows the remaining round time as m:ss. The text is driven by UpdateTime events from the round
 * dispatcher, which are subscribed only while the component is enabled. Each update shows the
 * viewer if its objects are hidden and rewrites the text. Once time reaches finalCountdownTime or
 * less, it starts a scale pulse through a UniRx coroutine. Show and Hide dispose that subscription
 * and clear the field, which lets a later update start a fresh pulse.
 */
using System;
using System.Collections;
using FurFight.Framework.EventSystem;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers
{
    public sealed class TimerViewer : BaseViewer
    {
        [SerializeField]
        private Text timeText;

        [SerializeField]
        private float finalCountdownTime = 10f;

        private IDisposable finalCountdownAnimation;

        private void OnEnable()
        {
            RoundEventHolder.Dispatcher.AddListener<float>(RoundEvents.UpdateTime, OnTimeChanged);
            // Blanks the text so nothing from a previous round shows before the first event
            // arrives.
            timeText.text = string.Empty;
        }

        private void OnDisable()
        {
            RoundEventHolder.Dispatcher.RemoveListener<float>(RoundEvents.UpdateTime, OnTimeChanged);
        }

        public override void Show()
        {
            base.Show();
            if (finalCountdownAnimation != null)
            {
                finalCountdownAnimation.Dispose();
                finalCountdownAnimation = null;
            }
        }

        public override void Hide()
        {
            if (finalCountdownAnimation != null)
            {
                finalCountdownAnimation.Dispose();
                finalCountdownAnimation = null;
            }
            base.Hide();
        }

        private void OnTimeChanged(float seconds)
        {
            if (!ObjectsToHide.activeInHierarchy)
            {
                // Because Show disposes any running pulse, re-showing here also stops an animation
                // in progress.
                Show();
            }
            var time = TimeSpan.FromSeconds(seconds);
            // Uses the TimeSpan components, so 75.4 s gives "1:15". Hours are dropped, so 3725 s
            // (1 h 2 m 5 s) gives "2:05".
            timeText.text = $"{time.Minutes:0}:{time.Seconds:00}";
            // The null check lets the pulse start only once until Show or Hide disposes it and
            // resets the field.
            if (finalCountdownTime >= seconds && finalCountdownAnimation == null)
            {
                finalCountdownAnimation = Observable.FromCoroutine(FinalCountdownAnimation).Subscribe();
            }
        }

        /// <summary>
        /// Shrinks the text from scale 3 in 16 steps of 0.125. Step i=0 gives 3 and i=15 gives
        /// 1.125, which is where it stays.
        /// </summary>
        private IEnumerator FinalCountdownAnimation()
        {
            var maxScale = 3f;var normalScale = 1f;
            var scaleStep = (maxScale - normalScale) / 16f;
            for (var i = 0; i < 16; i++)
            {
                timeText.gameObject.transform.localScale = new Vector3(maxScale - (i * scaleStep), maxScale - (i * scaleStep), 1);
                // Waits one physics step per frame of the pulse, so its length follows the fixed
                // timestep rather than the render rate.
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
