// Stand-in for Unity's UnityEngine.Events.UnityEvent family: persistent (scene-wired) calls, then runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // A call wired in a scene or prefab: copied by Instantiate with its target remapped, kept by RemoveAllListeners.
        [Serializable]
        private class PersistentCall
        {
            public Object target;
            public string methodName;
            public bool hasArgument;
            public object argument;
        }

        private List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // Runtime listeners are not serialized, so a copied event starts without them (as in Unity).
        [NonSerialized] private List<Delegate> calls;

        // Host-facing (the editor's wiring): calls target's method by name when the event is raised, with the
        // fixed argument if one is given, else with the event's argument (or none, if the method takes none).
        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, hasArgument = true, argument = argument });
        }

        internal void AddCall(Delegate call)
        {
            if (call == null) return;
            if (calls == null) calls = new List<Delegate>();
            calls.Add(call);
        }

        internal void RemoveCall(Delegate call)
        {
            if (calls != null) calls.RemoveAll(c => c.Equals(call));
        }

        // Persistent calls whose target is alive (exceptions are logged), then a snapshot of the runtime
        // listeners, so listeners may add or remove listeners while the event is raised.
        internal Delegate[] Prepare(bool hasEventArgument, object eventArgument)
        {
            foreach (var call in persistentCalls.ToArray())
            {
                if (call.target == null) continue;
                bool called = call.hasArgument ? Engine.Invoke(call.target, call.methodName, call.argument)
                    : (hasEventArgument && Engine.Invoke(call.target, call.methodName, eventArgument)) || Engine.Invoke(call.target, call.methodName, new object[0]);
                if (!called) Debug.LogError("UnityEvent: no method " + call.methodName + " fitting the call on " + call.target.GetType().Name);
            }
            return calls == null || calls.Count == 0 ? Array.Empty<Delegate>() : calls.ToArray();
        }

        // Removes the runtime listeners only; persistent calls stay.
        public void RemoveAllListeners()
        {
            calls?.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            foreach (var call in Prepare(false, null)) ((UnityAction)call)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var call in Prepare(true, arg0)) ((UnityAction<T0>)call)(arg0);
        }
    }
}
