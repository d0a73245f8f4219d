// Stand-in for Unity's UnityEngine.ParticleSystem: no particles, only the play/alive timing on the simulated clock.
using System;

namespace UnityEngine
{
    // Defaults (not Unity's): a one-shot of 1 s emitting particles that live 1 s, so spawned effects end.
    public sealed class ParticleSystem : Component
    {
        // Play state is not copied by Instantiate: a copy starts unplayed (and so plays on awake).
        [NonSerialized]
        private bool played;
        [NonSerialized]
        private bool stopped;
        [NonSerialized]
        private float playStart;
        [NonSerialized]
        private float stopTime;
        [NonSerialized]
        private float clearTime = float.NegativeInfinity;

        public float duration { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float startLifetime { get; set; } = 1f;
        public float startSize { get; set; } = 1f;

        public bool isPlaying
        {
            get { return played && !stopped && IsAlive(false); }
        }

        public void Play()
        {
            played = true;
            stopped = false;
            playStart = Time.time;
            clearTime = float.NegativeInfinity;
        }

        public void Stop()
        {
            WakeUp();
            if (played && !stopped)
            {
                stopped = true;
                stopTime = Time.time;
            }
        }

        public void Clear()
        {
            clearTime = Time.time;
        }

        // Alive while emitting, and afterwards while the last particles live (unless cleared since).
        public bool IsAlive(bool withChildren = true)
        {
            WakeUp();
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    if (!ReferenceEquals(child, this) && child.IsAlive(false))
                    {
                        return true;
                    }
                }
            }
            if (!played)
            {
                return false;
            }
            if (loop && !stopped)
            {
                return true;
            }
            float emitEnd = playStart + duration;
            if (stopped && stopTime < emitEnd)
            {
                emitEnd = stopTime;
            }
            float end = clearTime >= emitEnd ? clearTime : emitEnd + startLifetime;
            return Time.time < end;
        }

        // A play-on-awake system counts as started the first time anyone asks.
        private void WakeUp()
        {
            if (!played && playOnAwake && gameObject != null && gameObject.activeInHierarchy)
            {
                Play();
            }
        }
    }
}
