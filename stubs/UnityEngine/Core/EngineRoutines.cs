// Stand-in for Unity's coroutine scheduler and MonoBehaviour.Invoke timers (part of Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        private sealed class Timed
        {
            public MonoBehaviour target;
            public string method;
            public float at;
            public float repeat;
        }

        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<Timed> invokes = new List<Timed>();
        private static readonly Dictionary<Type, MemberInfo> isDoneMembers = new Dictionary<Type, MemberInfo>();
        private static int tick;

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            routines.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
        private static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.done)
            {
                return;
            }
            if (more)
            {
                SetWait(co, co.routine.Current);
            }
            else
            {
                Finish(co);
            }
        }

        private static void SetWait(Coroutine co, object y)
        {
            co.frame = Time.frames;
            co.tick = tick;
            co.wait = Coroutine.Wait.NextFrame;
            switch (y)
            {
                case WaitForSeconds ws:
                    co.wait = Coroutine.Wait.Seconds;
                    co.until = Time.frameTime + ws.seconds;
                    break;
                case WaitForFixedUpdate _:
                    co.wait = Coroutine.Wait.FixedUpdate;
                    break;
                case WaitForEndOfFrame _:
                    co.wait = Coroutine.Wait.EndOfFrame;
                    break;
                case Coroutine other:
                    if (!other.done)
                    {
                        co.wait = Coroutine.Wait.Routine;
                        (other.waiters ??= new List<Coroutine>()).Add(co);
                    }
                    break;
                case IEnumerator nested:
                    Coroutine child = StartRoutine(co.owner, nested, null);
                    if (child != null && !child.done)
                    {
                        co.nested = child;
                        co.wait = Coroutine.Wait.Routine;
                        (child.waiters ??= new List<Coroutine>()).Add(co);
                    }
                    break;
                case null:
                    break;
                default:
                    // Any yielded object with a public isDone property or field is polled each
                    // frame until it reads true, and one that throws is logged and counted as
                    // done. Unity polls only its own asynchronous operation types and treats any
                    // other unknown yielded object as a wait of one frame.
                    if (IsDoneMember(y.GetType()) != null)
                    {
                        co.wait = Coroutine.Wait.Poll;
                        co.poll = y;
                    }
                    break;
            }
        }

        private static MemberInfo IsDoneMember(Type t)
        {
            if (!isDoneMembers.TryGetValue(t, out MemberInfo m))
            {
                m = (MemberInfo)t.GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance) ?? t.GetField("isDone", BindingFlags.Public | BindingFlags.Instance);
                isDoneMembers[t] = m;
            }
            return m;
        }

        private static bool IsDone(object o)
        {
            try
            {
                object v = IsDoneMember(o.GetType()) is PropertyInfo p ? p.GetValue(o) : ((FieldInfo)IsDoneMember(o.GetType())).GetValue(o);
                return v is bool b && b;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return true;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            routines.Remove(co);
            if (co.waiters == null)
            {
                return;
            }
            foreach (Coroutine w in co.waiters)
            {
                if (!w.done && w.wait == Coroutine.Wait.Routine)
                {
                    w.nested = null;
                    Advance(w);
                }
            }
        }

        internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.owner == owner && !co.done && which(co))
                {
                    Stop(co);
                }
            }
        }

        private static void Stop(Coroutine co)
        {
            co.done = true;
            routines.Remove(co);
            if (co.nested != null && !co.nested.done)
            {
                Stop(co.nested);
            }
        }

        /// <summary>Resumes coroutines waiting for a fixed step or the end of frame that began waiting before this point.</summary>
        private static void ResumeTicked(Coroutine.Wait kind)
        {
            int now = ++tick;
            foreach (Coroutine co in routines.ToArray())
            {
                if (!co.done && co.wait == kind && co.tick < now)
                {
                    Advance(co);
                }
            }
        }

        /// <summary>Resumes coroutines waiting a frame, some seconds or a polled isDone.</summary>
        private static void ResumeFrame()
        {
            tick++;
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done || co.frame >= Time.frames)
                {
                    continue;
                }
                bool go = co.wait switch
                {
                    Coroutine.Wait.NextFrame => true,
                    Coroutine.Wait.Seconds => Time.frameTime >= co.until - 1e-5f,
                    Coroutine.Wait.Poll => IsDone(co.poll),
                    _ => false,
                };
                if (go)
                {
                    Advance(co);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Timed { target = target, method = method, at = Time.frameTime + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(t => t.target == target && (method == null || t.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Exists(t => t.target == target && (method == null || t.method == method));
        }

        private static void RunInvokes()
        {
            foreach (Timed t in invokes.ToArray())
            {
                if (t.at > Time.frameTime + 1e-5f || !invokes.Contains(t))
                {
                    continue;
                }
                if (t.repeat > 0f)
                {
                    t.at += t.repeat;
                }
                else
                {
                    invokes.Remove(t);
                }
                if (!t.target.destroyed && !Call(t.target, t.method, new object[0], out _))
                {
                    Debug.LogError("Invoke: no method '" + t.method + "' on " + t.target.GetType().Name);
                }
            }
        }
    }
}
