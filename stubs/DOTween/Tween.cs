// Stand-in for DOTween's tween core (DG.Tweening): eased interpolation over simulated time with delay, loops and kill.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack
    }

    public enum LoopType
    {
        Restart, Yoyo, Incremental
    }

    // Drives `apply(eased progress, completed loops)` for `duration` seconds per loop, after `delay`.
    internal sealed class Tween
    {
        private readonly Action<float, int> apply;
        private readonly float duration;
        private float elapsed;

        public Tween(float duration, Action<float, int> apply)
        {
            this.duration = duration;
            this.apply = apply;
        }

        public float delay;
        public int loops = 1;           // -1: forever
        public LoopType loopType;
        public Ease ease = Ease.OutQuad;
        public Action onComplete;
        public bool playing;
        public bool killed;
        public bool complete;

        public void Restart()
        {
            elapsed = 0f;
            complete = false;
            playing = !killed;
            if (playing && delay <= 0f)
            {
                apply(Evaluate(0f), 0);
            }
        }

        public void Kill()
        {
            killed = true;
            playing = false;
        }

        public void Advance(float deltaTime)
        {
            if (!playing || killed || complete)
            {
                return;
            }
            elapsed += deltaTime;
            var t = elapsed - delay;
            if (t < 0f)
            {
                return;
            }
            var loop = duration > 0f ? (int)(t / duration) : int.MaxValue;
            // A loops value of 0 here ends at the end value as soon as the delay has passed, while
            // DOTween's SetLoops turns 0 into one loop.
            if (loops >= 0 && loop >= loops)
            {
                var last = Math.Max(loops, 1) - 1;
                apply(Evaluate(loopType == LoopType.Yoyo && last % 2 == 1 ? 0f : 1f), last);
                complete = true;
                playing = false;
                if (onComplete != null)
                {
                    onComplete();
                }
                return;
            }
            var p = (t - loop * duration) / duration;
            apply(Evaluate(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - p : p), loop);
        }

        private float Evaluate(float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InSine: return 1f - (float)Math.Cos(p * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
                case Ease.InOutSine: return (float)(1 - Math.Cos(p * Math.PI)) / 2f;
                case Ease.InQuad: return p * p;
                case Ease.InOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
                case Ease.InCubic: return p * p * p;
                case Ease.OutCubic: return 1f - (1f - p) * (1f - p) * (1f - p);
                case Ease.InOutCubic: return p < 0.5f ? 4f * p * p * p : 1f - 4f * (1f - p) * (1f - p) * (1f - p);
                case Ease.InBack: return p * p * (2.70158f * p - 1.70158f);
                case Ease.OutBack: return 1f + (p - 1f) * (p - 1f) * (2.70158f * (p - 1f) + 1.70158f);
                default: return 1f - (1f - p) * (1f - p);
            }
        }
    }
}
