// Stand-in for Unity's deferred destruction: Destroy at the end of the frame or after a delay, DestroyImmediate (part of Engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Engine
    {
        private static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj == null)
            {
                return;
            }
            destroys.Add((obj, delay > 0f ? Time.frameTime + delay : -1f));
        }

        private static void RunDestroys()
        {
            // Objects queued without delay while a pass runs, such as from an OnDestroy, are taken
            // in the same frame for up to ten rounds; any queued after that wait for the next
            // frame's pass.
            for (int round = 0; round < 10; round++)
            {
                List<(Object obj, float at)> due = destroys.FindAll(d => d.at <= Time.frameTime + 1e-5f);
                if (due.Count == 0)
                {
                    return;
                }
                destroys.RemoveAll(due.Contains);
                foreach ((Object obj, float _) in due)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. Destroy the GameObject instead.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.go.components.Remove(c);
                    break;
                default:
                    // Assets and other non-scene objects are only marked destroyed.
                    obj.destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = Subtree(go, false);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Sleep(mb, true);
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    DestroyComponent(c);
                }
            }
            go.tf.parentTf?.children.Remove(go.tf);
            go.tf.parentTf = null;
            foreach (GameObject g in tree)
            {
                if (g.scene != null)
                {
                    all.Remove(g);
                }
                g.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                Sleep(mb, true);
                CancelInvokes(mb, null);
                if (mb.awoken && Messaging(mb.go))
                {
                    Message(mb, Msg.OnDestroy);
                }
            }
            c.destroyed = true;
        }
    }
}
