// Stand-in for the Unity engine's object registry: message dispatch, activation and lookups (part of Engine).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal enum Msg { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit }

        private static readonly List<GameObject> all = new List<GameObject>();
        private static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Root GameObjects of the loaded scenes (DontDestroyOnLoad ones included), in creation order.</summary>
        public static GameObject[] Roots() => all.FindAll(g => g.tf.parentTf == null && g.scene.loaded).ToArray();

        /// <summary>Whether messages go to objects of this GameObject: not assets, not a scene still being built.</summary>
        internal static bool Messaging(GameObject go) => go.scene != null && go.scene != building;

        /// <summary>Moves a GameObject and its subtree to a scene (null = asset, outside every scene).</summary>
        internal static void SetScene(GameObject go, SceneRec target)
        {
            if (go.scene == null && target != null)
            {
                all.Add(go);
            }
            else if (go.scene != null && target == null)
            {
                all.Remove(go);
            }
            if (target != null && target == building && go.scene != target)
            {
                built.Add(go);
            }
            go.scene = target;
            foreach (Transform child in go.tf.children)
            {
                SetScene(child.go, target);
            }
        }

        private static MethodInfo[] MessagesOf(Type type)
        {
            if (messages.TryGetValue(type, out MethodInfo[] found))
            {
                return found;
            }
            string[] names = Enum.GetNames(typeof(Msg));
            found = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                Type[] sig = names[i] == nameof(Msg.OnApplicationPause) ? new[] { typeof(bool) } : Type.EmptyTypes;
                // The search stops at MonoBehaviour, so a message counts only if it is declared on
                // the script or on a base between it and MonoBehaviour. Parameters must match
                // exactly: none, or one bool for OnApplicationPause.
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(names[i], Declared, null, sig, null);
                    if (m != null)
                    {
                        found[i] = m;
                        break;
                    }
                }
            }
            messages[type] = found;
            return found;
        }

        internal static bool Has(MonoBehaviour b, Msg msg) => MessagesOf(b.GetType())[(int)msg] != null;

        internal static void Message(MonoBehaviour b, Msg msg, params object[] args)
        {
            MethodInfo m = MessagesOf(b.GetType())[(int)msg];
            if (m != null)
            {
                Run(m, b, args);
            }
        }

        private static object Run(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(m.IsStatic ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        /// <summary>Calls a method by name (private and inherited too; the overload whose parameters fit); exceptions are logged.</summary>
        public static bool Invoke(object target, string method, params object[] args) => Call(target, method, args ?? new object[] { null }, out _);

        internal static bool Call(object target, string method, object[] args, out object result)
        {
            result = null;
            if (target == null || method == null)
            {
                return false;
            }
            Type type = target.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo[] candidates))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Declared | BindingFlags.Static))
                    {
                        if (m.Name == method && !m.IsGenericMethodDefinition)
                        {
                            list.Add(m);
                        }
                    }
                }
                candidates = list.ToArray();
                methods[(type, method)] = candidates;
            }
            foreach (MethodInfo m in candidates)
            {
                object[] callArgs = Fit(m.GetParameters(), args);
                if (callArgs != null)
                {
                    // A method that throws still counts as called: Run logs the exception, and
                    // Call returns true with a null result.
                    result = Run(m, target, callArgs);
                    return true;
                }
            }
            return false;
        }

        private static object[] Fit(ParameterInfo[] ps, object[] args)
        {
            if (args.Length > ps.Length)
            {
                return null;
            }
            object[] call = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                if (i >= args.Length)
                {
                    if (!ps[i].HasDefaultValue)
                    {
                        return null;
                    }
                    call[i] = ps[i].DefaultValue;
                }
                else if (args[i] == null ? pt.IsValueType && Nullable.GetUnderlyingType(pt) == null : !pt.IsInstanceOfType(args[i]))
                {
                    return null;
                }
                else
                {
                    call[i] = args[i];
                }
            }
            return call;
        }

        /// <summary>Calls method on every active and enabled MonoBehaviour of the loaded scenes that declares it.</summary>
        public static void SendToAll(string method, params object[] args)
        {
            foreach (MonoBehaviour b in live.ToArray())
            {
                if (b.live)
                {
                    Call(b, method, args ?? new object[] { null }, out _);
                }
            }
        }

        /// <summary>Awake (once, on first activation) and OnEnable when the behaviour is now active and enabled.</summary>
        internal static void Wake(MonoBehaviour b)
        {
            GameObject go = b.go;
            if (b.destroyed || go == null || !Messaging(go) || !go.activeInHierarchy)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Message(b, Msg.Awake);
            }
            if (!b.destroyed && b.enabledFlag && !b.live && go.activeInHierarchy)
            {
                b.live = true;
                live.Add(b);
                if (!b.started)
                {
                    pendingStart.Add(b);
                }
                Message(b, Msg.OnEnable);
            }
        }

        /// <summary>OnDisable when the behaviour was live; stops its coroutines when its object goes inactive.</summary>
        internal static void Sleep(MonoBehaviour b, bool stopRoutines)
        {
            if (b.live)
            {
                b.live = false;
                live.Remove(b);
                Message(b, Msg.OnDisable);
            }
            if (stopRoutines)
            {
                StopRoutines(b, c => true);
            }
        }

        /// <summary>Delivers OnEnable/OnDisable (and first Awake) to the subtree whose hierarchy activity changed.</summary>
        internal static void HierarchyChanged(GameObject go, bool nowActive)
        {
            if (!Messaging(go))
            {
                return;
            }
            foreach (GameObject g in Subtree(go, true))
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        if (nowActive)
                        {
                            Wake(mb);
                        }
                        else
                        {
                            Sleep(mb, true);
                        }
                    }
                }
            }
        }

        /// <summary>The GameObject and its descendants, pre-order; activeOnly skips children whose activeSelf is false.</summary>
        internal static List<GameObject> Subtree(GameObject root, bool activeOnly)
        {
            List<GameObject> list = new List<GameObject>();
            void Walk(GameObject g)
            {
                list.Add(g);
                foreach (Transform c in g.tf.children)
                {
                    if (!activeOnly || c.go.activeSelfFlag)
                    {
                        Walk(c.go);
                    }
                }
            }
            Walk(root);
            return list;
        }

        private static void RunStarts()
        {
            // Start is taken only here, at the top of a frame, so a behaviour enabled during
            // Update starts in the next frame, and Pass skips its updates until then.
            MonoBehaviour[] batch = pendingStart.ToArray();
            pendingStart.Clear();
            foreach (MonoBehaviour b in batch)
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    // The return value is dropped, so an IEnumerator Start is only called and its
                    // body never runs, unlike Unity, which starts it as a coroutine.
                    Message(b, Msg.Start);
                }
            }
        }

        private static void Pass(Msg msg)
        {
            foreach (MonoBehaviour b in live.ToArray())
            {
                if (b.live && b.started && Has(b, msg))
                {
                    Message(b, msg);
                }
            }
        }

        /// <summary>Live objects of a type in the loaded scenes: GameObjects or components of active GameObjects.</summary>
        internal static IEnumerable<Object> FindLive(Type type)
        {
            foreach (GameObject go in all.ToArray())
            {
                if (go.destroyed || !go.scene.loaded || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>GameObject.Find: an active object by name, or by path ("A/B/C", "/Root/Child").</summary>
        internal static GameObject FindGameObject(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in all)
            {
                if (go.objName != parts[0] || !go.scene.loaded || !go.activeInHierarchy || (rooted && go.tf.parentTf != null))
                {
                    continue;
                }
                Transform t = go.tf;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    t = t.children.Find(c => c.go.objName == parts[i] && c.go.activeSelfFlag);
                }
                if (t != null)
                {
                    return t.go;
                }
            }
            return null;
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go == null || go.scene == null)
            {
                return;
            }
            SetScene(go.tf.root.go, dontDestroy);
        }

        /// <summary>Replaces a GameObject's plain Transform by a RectTransform (AddComponent&lt;RectTransform&gt;).</summary>
        internal static RectTransform UseRectTransform(GameObject go)
        {
            if (go.tf is RectTransform r)
            {
                return r;
            }
            Transform old = go.tf;
            RectTransform rt = (RectTransform)go.Attach(typeof(RectTransform));
            // Attach appends the new transform; putting it in the old one's slot keeps the
            // component index, and the sibling slot keeps the child order. References still held
            // to the old Transform now reach a destroyed object.
            go.components.Remove(rt);
            go.components[go.components.IndexOf(old)] = rt;
            rt.CopyFrom(old);
            rt.parentTf = old.parentTf;
            if (old.parentTf != null)
            {
                List<Transform> siblings = old.parentTf.children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            rt.children.AddRange(old.children);
            foreach (Transform c in rt.children)
            {
                c.parentTf = rt;
            }
            old.children.Clear();
            old.destroyed = true;
            go.tf = rt;
            return rt;
        }
    }
}
