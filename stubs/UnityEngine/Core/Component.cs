// Stand-in for Unity's UnityEngine.Component: a part of a GameObject, forwarding lookups to it.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Every member forwards to the owning GameObject, which is taken from GameObject.adopting when
    /// the component is constructed.
    /// </summary>
    public class Component : Object
    {
        internal GameObject go;

        public Component()
        {
            go = GameObject.adopting;
        }

        public GameObject gameObject => go;
        public Transform transform => go?.tf;

        public string tag
        {
            get => go.tag;
            set => go.tag = value;
        }

        public bool CompareTag(string tag) => go.CompareTag(tag);

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }
}
