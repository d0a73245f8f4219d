// Stand-in for Unity's YieldInstruction, Coroutine, WaitForSeconds, WaitForFixedUpdate and WaitForEndOfFrame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// These instructions carry only data; a Coroutine's wait, frame, tick, until and poll fields
    /// record what must happen before its iterator moves on.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A running coroutine: its iterator and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, FixedUpdate, EndOfFrame, Routine, Poll }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal int frame;
        internal int tick;
        internal float until;
        internal object poll;
        internal Coroutine nested;
        internal List<Coroutine> waiters;

        internal Coroutine()
        {
        }
    }
}
