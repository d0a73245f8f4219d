// Stand-in for Unity's UnityEngine.Input, Touch and TouchPhase: state fed by the host, edges counted per frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public sealed class Input
    {
        // Host changes are queued per key and applied one per frame at frame start, so a press and
        // a release sent between two frames give GetKeyDown in one frame and GetKeyUp in the next.
        private static readonly Dictionary<KeyCode, Queue<bool>> pending = new Dictionary<KeyCode, Queue<bool>>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> wanted = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> upThisFrame = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static Touch[] touches = new Touch[0];
        private static bool touchesFresh;
        private static GameObject mouseOver;

        static Input()
        {
            EngineLeavesHooks.Attach();
        }

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return downThisFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return upThisFrame.Contains(key);
        }

        public static bool GetKey(string name)
        {
            return GetKey(KeyFromName(name));
        }

        public static bool GetKeyDown(string name)
        {
            return GetKeyDown(KeyFromName(name));
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis that was never set gives 0 here, whereas Unity throws an ArgumentException
            // for an axis name not set up in its input settings. Values also come back exactly as
            // set, without Unity's sensitivity or gravity smoothing.
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        // ---- host side (not Unity API) ----

        public static void SetKey(KeyCode key, bool down)
        {
            if (wanted.Contains(key) == down)
            {
                return;
            }
            if (down)
            {
                wanted.Add(key);
            }
            else
            {
                wanted.Remove(key);
            }
            Queue<bool> queue;
            if (!pending.TryGetValue(key, out queue))
            {
                pending[key] = queue = new Queue<bool>();
            }
            queue.Enqueue(down);
        }

        public static void SetKey(string name, bool down)
        {
            SetKey(KeyFromName(name), down);
        }

        public static void SetMouseButton(int button, bool down)
        {
            SetKey(KeyCode.Mouse0 + button, down);
        }

        public static void SetMousePosition(Vector3 position)
        {
            mousePosition = position;
        }

        public static void SetAxis(string name, float value)
        {
            // Every axis is clamped to -1..1 here, including mouse-delta style axes that Unity
            // leaves unbounded.
            axes[name] = Mathf.Clamp(value, -1f, 1f);
        }

        // Touches show from the next frame; afterwards Began/Moved become Stationary and Ended/Canceled
        // touches go away by themselves unless the host sets touches again.
        public static void SetTouches(params Touch[] newTouches)
        {
            touches = newTouches ?? new Touch[0];
            touchesFresh = true;
        }

        // Calls OnMouseDown on the behaviours of an active object, as a click on its collider would.
        public static bool ClickObject(GameObject target)
        {
            return SendMouseMessage(target, "OnMouseDown");
        }

        // While set, OnMouseOver is called on the object's behaviours once per frame; null clears it.
        public static void SetMouseOver(GameObject target)
        {
            mouseOver = target;
        }

        // Releases every key and button and clears axes and touches.
        public static void ResetAll()
        {
            foreach (KeyCode key in new List<KeyCode>(wanted))
            {
                SetKey(key, false);
            }
            axes.Clear();
            touches = new Touch[0];
            mouseOver = null;
        }

        internal static void OnFrameStart()
        {
            downThisFrame.Clear();
            upThisFrame.Clear();
            foreach (KeyValuePair<KeyCode, Queue<bool>> entry in pending)
            {
                if (entry.Value.Count == 0)
                {
                    continue;
                }
                if (entry.Value.Dequeue())
                {
                    held.Add(entry.Key);
                    downThisFrame.Add(entry.Key);
                }
                else
                {
                    held.Remove(entry.Key);
                    upThisFrame.Add(entry.Key);
                }
            }
            if (!touchesFresh)
            {
                List<Touch> next = new List<Touch>();
                foreach (Touch touch in touches)
                {
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        continue;
                    }
                    Touch kept = touch;
                    kept.phase = TouchPhase.Stationary;
                    kept.deltaPosition = Vector2.zero;
                    next.Add(kept);
                }
                touches = next.ToArray();
            }
            touchesFresh = false;
            if (mouseOver != null)
            {
                SendMouseMessage(mouseOver, "OnMouseOver");
            }
        }

        private static bool SendMouseMessage(GameObject target, string message)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            bool any = false;
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                if (behaviour != null && behaviour.enabled)
                {
                    any |= Engine.Invoke(behaviour, message);
                }
            }
            return any;
        }

        private static KeyCode KeyFromName(string name)
        {
            string n = (name ?? string.Empty).Trim().ToLowerInvariant();
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z')
            {
                return KeyCode.A + (n[0] - 'a');
            }
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9')
            {
                return KeyCode.Alpha0 + (n[0] - '0');
            }
            if (n.Length == 3 && n[0] == '[' && n[2] == ']' && n[1] >= '0' && n[1] <= '9')
            {
                return KeyCode.Keypad0 + (n[1] - '0');
            }
            if (n.StartsWith("mouse ") && n.Length == 7 && n[6] >= '0' && n[6] <= '6')
            {
                return KeyCode.Mouse0 + (n[6] - '0');
            }
            if (n.Length >= 2 && n[0] == 'f')
            {
                int f;
                if (int.TryParse(n.Substring(1), out f) && f >= 1 && f <= 12)
                {
                    return KeyCode.F1 + (f - 1);
                }
            }
            switch (n)
            {
                case "space": return KeyCode.Space;
                case "return": return KeyCode.Return;
                case "enter": return KeyCode.KeypadEnter;
                case "escape": return KeyCode.Escape;
                case "tab": return KeyCode.Tab;
                case "backspace": return KeyCode.Backspace;
                case "delete": return KeyCode.Delete;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
            }
            // Names outside this list throw, including some that Unity accepts such as "home",
            // "page up" or "insert", so scripts using them fail here though they would run in
            // Unity.
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
