namespace FurFight.Framework.EventSystem
{
    /// <summary>
    /// Event dispatcher holder.
    /// </summary>
    public sealed class EventHolder
    {
        /// <summary>
        /// The event dispatcher.
        /// </summary>
        public static EventManager<GlobalEvents> Dispatcher = new EventManager<GlobalEvents>();
    }
}
