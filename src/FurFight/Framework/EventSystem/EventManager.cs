/*
 * Abstract contract for an event manager: a settable flag to save all events, a query for
 * persistent events, and removal of interim events.
 */
namespace FurFight.Framework.EventSystem
{
    public abstract class EventManager
    {
        public abstract bool SaveAllEvents { get; set; }

        public abstract bool HasPersistentEvents { get; }

        public abstract void RemoveInterimEvents();
    }
}
