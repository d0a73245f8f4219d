using System;
using System.Collections.Generic;

namespace FurFight.Framework.EventSystem
{
    /// <summary>
    /// Keeps one combined delegate per event value. Every listener and broadcaster of a value must
    /// use the same signature; a mismatch throws ListenerException or BroadcastException.
    /// </summary>
    public class EventManager<TEventType> : EventManager where TEventType : struct, IComparable, IConvertible, IFormattable
    {
        private readonly Dictionary<TEventType, Delegate> eventTable = new Dictionary<TEventType, Delegate>();
        private readonly HashSet<TEventType> persistentEvents = new HashSet<TEventType>();

        public EventManager()
        {
            if (!typeof(TEventType).IsEnum)
            {
                throw new InvalidGenericTypeException(typeof(TEventType).Name + " is not an enum");
            }
        }

        public override bool SaveAllEvents { get; set; }

        public override bool HasPersistentEvents { get { return persistentEvents.Count > 0; } }

        public void MarkEventAsPersistent(TEventType eventType)
        {
            persistentEvents.Add(eventType);
        }

        public void MarkEventAsInterim(TEventType eventType)
        {
            persistentEvents.Remove(eventType);
        }

        public override void RemoveInterimEvents()
        {
            if (SaveAllEvents)
            {
                return;
            }

            foreach (TEventType eventType in new List<TEventType>(eventTable.Keys))
            {
                if (!persistentEvents.Contains(eventType))
                {
                    eventTable.Remove(eventType);
                }
            }
        }

        public void AddListener(TEventType eventType, Action handler)
        {
            Add(eventType, handler);
        }

        public void AddListener<T>(TEventType eventType, Action<T> handler)
        {
            Add(eventType, handler);
        }

        public void AddListener<T, U>(TEventType eventType, Action<T, U> handler)
        {
            Add(eventType, handler);
        }

        public void RemoveListener(TEventType eventType, Action handler)
        {
            Remove(eventType, handler);
        }

        public void RemoveListener<T>(TEventType eventType, Action<T> handler)
        {
            Remove(eventType, handler);
        }

        public void RemoveListener<T, U>(TEventType eventType, Action<T, U> handler)
        {
            Remove(eventType, handler);
        }

        public void Broadcast(TEventType eventType)
        {
            Action callback = Listeners<Action>(eventType);
            if (callback != null)
            {
                callback();
            }
        }

        public void Broadcast<T>(TEventType eventType, T arg1)
        {
            Action<T> callback = Listeners<Action<T>>(eventType);
            if (callback != null)
            {
                callback(arg1);
            }
        }

        public void Broadcast<T, U>(TEventType eventType, T arg1, U arg2)
        {
            Action<T, U> callback = Listeners<Action<T, U>>(eventType);
            if (callback != null)
            {
                callback(arg1, arg2);
            }
        }

        private void Add(TEventType eventType, Delegate handler)
        {
            Delegate current;
            eventTable.TryGetValue(eventType, out current);

            CheckSignature(eventType, current, handler);

            eventTable[eventType] = Delegate.Combine(current, handler);
        }

        private void Remove(TEventType eventType, Delegate handler)
        {
            Delegate current;
            if (!eventTable.TryGetValue(eventType, out current))
            {
                return;
            }

            CheckSignature(eventType, current, handler);

            current = Delegate.Remove(current, handler);
            if (current == null)
            {
                eventTable.Remove(eventType);
            }
            else
            {
                eventTable[eventType] = current;
            }
        }

        private static void CheckSignature(TEventType eventType, Delegate current, Delegate handler)
        {
            if (current != null && current.GetType() != handler.GetType())
            {
                throw new ListenerException(string.Format("Listener for {0} has signature {1}, the event has {2}",
                    eventType, handler.GetType().Name, current.GetType().Name));
            }
        }

        private TDelegate Listeners<TDelegate>(TEventType eventType) where TDelegate : class
        {
            Delegate current;
            if (!eventTable.TryGetValue(eventType, out current))
            {
                return null;
            }

            TDelegate callback = current as TDelegate;
            if (callback == null)
            {
                throw new BroadcastException(string.Format("Broadcast of {0} with signature {1}, the listeners have {2}",
                    eventType, typeof(TDelegate).Name, current.GetType().Name));
            }

            return callback;
        }
    }
}
