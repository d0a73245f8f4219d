// Stand-in for Unity's UnityEngine.GameObject: components, active state, tag, layer, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>The object a component under construction is attached to (read by Component's constructor).</summary>
        [ThreadStatic]
        internal static GameObject adopting;

        internal readonly List<Component> components = new List<Component>();
        internal Transform tf;
        internal bool activeSelfFlag = true;
        internal SceneRec scene;
        private string tagValue = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, Engine.CreationScene)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, Engine.CreationScene)
        {
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform))
                {
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, bool rect, SceneRec target)
        {
            objName = name;
            tf = (Transform)Attach(rect ? typeof(RectTransform) : typeof(Transform));
            Engine.SetScene(this, target);
        }

        public Transform transform => tf;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is stored here, where Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get => tagValue;
            // Any string is accepted and null becomes Untagged. Unity throws for a tag that is not
            // defined in its tag list.
            set => tagValue = value ?? "Untagged";
        }

        /// <summary>
        /// This is a plain string compare, so a tag that is not defined just gives false here,
        /// where Unity logs an error.
        /// </summary>
        public bool CompareTag(string tag) => tagValue == tag;

        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tf; t != null; t = t.parentTf)
                {
                    if (!t.go.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy)
            {
                Engine.HierarchyChanged(this, !was);
            }
        }

        /// <summary>Creates a component of type t on this object without sending messages.</summary>
        internal Component Attach(Type t)
        {
            GameObject saved = adopting;
            adopting = this;
            try
            {
                Component c = (Component)Activator.CreateInstance(t, true);
                c.go = this;
                components.Add(c);
                return c;
            }
            finally
            {
                adopting = saved;
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add " + componentType + " to " + objName);
                return null;
            }
            if (componentType == typeof(RectTransform))
            {
                return Engine.UseRectTransform(this);
            }
            if (componentType == typeof(Transform))
            {
                return tf;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (r != null && !r.IsAbstract && GetComponent(r) == null)
                    {
                        AddComponent(r);
                    }
                }
            }
            Component c;
            try
            {
                c = Attach(componentType);
            }
            catch (Exception e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            if (c is MonoBehaviour mb)
            {
                Serialized.EmptyCollections(mb);
                Engine.Wake(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (c.GetType().Name == type || c.GetType().FullName == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive || activeInHierarchy, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool active, bool includeInactive, List<T> found)
        {
            if (!active)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in go.tf.children)
            {
                Collect(child.go, includeInactive || child.go.activeSelfFlag, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tf; t != null; t = t.parentTf)
            {
                if (t.go.activeInHierarchy)
                {
                    T found = t.go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Engine.Invoke(mb, methodName, args);
                }
            }
        }

        public static GameObject Find(string name) => Engine.FindGameObject(name);

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        /// <summary>
        /// A tag that is not defined gives an empty array here, and FindWithTag gives null, where
        /// Unity throws. A match is an exact compare with the stored tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (Object o in Engine.FindLive(typeof(GameObject)))
            {
                if (((GameObject)o).tagValue == tag)
                {
                    found.Add((GameObject)o);
                }
            }
            return found.ToArray();
        }
    }
}
