/*
 * Counts down whole seconds with a UniRx Interval subscription, reporting the remaining time
 * through Elapsed on each tick. When the time runs out it calls the callback given to Start,
 * raises Finished, and disposes its own subscription. Through IDisplayTimer it exposes the time
 * left and the seconds spent. Stop disposes the subscription that Start creates, so Start has to
 * run first.
 */
namespace FurFight.OtherScripts.Timer
{
    using System;
    using UniRx;

    public sealed class SimpleTimer : IDisplayTimer
    {
        private Action onFinished;
        private IDisposable timerWorker;
        private float timeSpent;
        private float delay;

        /// <summary>
        /// Both events start with a no-op handler, so they can be raised without any subscriber.
        /// </summary>
        public event Action Finished = () =>
        { };

        public event Action<float> Elapsed = (float a) =>
        { };

        float IDisplayTimer.TimeLeft
        {
            get
            {
                return this.TimeLeft;
            }
        }

        float IDisplayTimer.TimeSpent
        {
            get
            {
                return this.timeSpent;
            }
        }

        public float TimeLeft { get; private set; }

        public void Start(float delay, Action onFinished = null)
        {
            this.TimeLeft = delay;
            // Interval emits 0 after the first second, counted as one second spent. With a delay
            // of 3, TimeLeft goes 3, 2, 1, 0, and the timer finishes three seconds after Start.
            this.timerWorker = Observable.Interval(TimeSpan.FromSeconds(1.0)).Subscribe(this.OnTimeChanged);
            // These fields are set after subscribing, but the first tick comes a second later, so
            // they are in place by then.
            this.onFinished = onFinished;
            this.delay = delay;
        }

        public void Stop()
        {
            this.timerWorker.Dispose();
        }

        private void OnTimeChanged(long seconds)
        {
            this.timeSpent = seconds + 1;
            this.TimeLeft = this.delay - this.timeSpent;
            System.Action<float> elapsed = this.Elapsed;
            if (elapsed != null)
            {
                elapsed(this.TimeLeft);
            }
            // The check is at most zero rather than equal to zero, so fractional delays still end.
            // With 2.5, TimeLeft goes 1.5, 0.5, then -0.5, and the timer finishes on the third
            // tick. Delays of zero or less finish on the first tick.
            if (this.TimeLeft <= 0f)
            {
                if (this.onFinished != null)
                {
                    this.onFinished();
                }
                Action finished = this.Finished;
                if (finished != null)
                {
                    finished();
                }
                this.Stop();
            }
        }
    }
}
