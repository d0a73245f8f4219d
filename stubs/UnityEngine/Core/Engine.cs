// Stand-in for the Unity player itself (Engine is not a Unity type): frames, the clock, posted actions, the host's tables.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Engine
    {
        private sealed class Posted
        {
            public Action action;
            public float due;
            public int frame;
        }

        private static List<Posted> posts = new List<Posted>();

        /// <summary>Every Debug.LogError / LogException text, in order.</summary>
        public static List<string> Errors { get; } = new List<string>();

        /// <summary>The folder Resources.Load reads: beside the assemblies unless the host points elsewhere.</summary>
        public static string ResourcesFolder { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Set by Application.Quit / Engine.Quit; the host stops when it sees it.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Raised once per fixed step, after the FixedUpdate messages (physics, triggers, agents hook here).</summary>
        internal static event Action FixedStep;

        /// <summary>Raised at the start of every frame, before posted actions.</summary>
        internal static event Action FrameStart;

        /// <summary>Raised by Quit before OnApplicationQuit: the stand-ins of outside services let the servers know the game is gone.</summary>
        internal static event Action Quitting;

        /// <summary>Runs a at the start of the next frame.</summary>
        public static void Post(Action a) => posts.Add(new Posted { action = a, due = -1f, frame = Time.frames });

        /// <summary>Runs a at the start of the first frame at least that many unscaled seconds from now.</summary>
        public static void Post(Action a, float seconds) => posts.Add(new Posted { action = a, due = Time.unscaledTimeValue + seconds, frame = Time.frames });

        /// <summary>Runs one frame of 1/64 s (times Time.timeScale for the scaled clock).</summary>
        public static void Step()
        {
            float step = Time.fixedDeltaTime;
            Time.frames++;
            Time.unscaledDelta = step;
            Time.unscaledTimeValue += step;
            Time.frameDelta = step * Time.timeScale;
            Time.frameTime += Time.frameDelta;

            Guard(FrameStart);
            RunPosts();
            RunStarts();
            while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.frameTime + 1e-5f)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    Pass(Msg.FixedUpdate);
                    Guard(FixedStep);
                    ResumeTicked(Coroutine.Wait.FixedUpdate);
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
            Pass(Msg.Update);
            ResumeFrame();
            RunInvokes();
            Pass(Msg.LateUpdate);
            ResumeTicked(Coroutine.Wait.EndOfFrame);
            RunDestroys();
            SwitchScene();
        }

        /// <summary>Runs frames for that many unscaled seconds.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / Time.fixedDeltaTime - 1e-4);
            for (int i = 0; i < n; i++)
            {
                Step();
            }
        }

        /// <summary>Runs frames until cond() holds (checked before each frame) or maxSeconds of unscaled time pass.</summary>
        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            float end = Time.unscaledTimeValue + maxSeconds;
            while (!cond())
            {
                if (Time.unscaledTimeValue >= end - 1e-5f)
                {
                    return false;
                }
                Step();
            }
            return true;
        }

        /// <summary>Sends OnApplicationQuit to every live behaviour and sets QuitRequested; then, as the player
        /// does on quitting, destroys the loaded objects (OnDisable, OnDestroy).</summary>
        public static void Quit()
        {
            QuitRequested = true;
            Guard(Quitting);
            foreach (MonoBehaviour b in live.ToArray())
            {
                Message(b, Msg.OnApplicationQuit);
            }
            foreach (GameObject root in Roots())
            {
                DestroyNow(root);
            }
        }

        /// <summary>Sends OnApplicationPause(paused) to every live behaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in live.ToArray())
            {
                Message(b, Msg.OnApplicationPause, paused);
            }
        }

        private static void RunPosts()
        {
            List<Posted> due = posts.FindAll(p => p.due < 0f ? p.frame < Time.frames : p.due <= Time.unscaledTimeValue + 1e-5f);
            if (due.Count == 0)
            {
                return;
            }
            posts.RemoveAll(due.Contains);
            foreach (Posted p in due)
            {
                try
                {
                    p.action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static void Guard(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action a in handlers.GetInvocationList())
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>Destroys every object, clears timers and caches and rewinds the clock; the host's tables stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in all.ToArray())
            {
                if (go.tf.parentTf == null)
                {
                    DestroyNow(go);
                }
            }
            all.Clear();
            live.Clear();
            pendingStart.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            posts.Clear();
            prefabs.Clear();
            ResetScenes();
            Resources.ClearCache();
            Time.Reset();
            Random.InitState(12345);
            Errors.Clear();
            QuitRequested = false;
        }
    }
}
