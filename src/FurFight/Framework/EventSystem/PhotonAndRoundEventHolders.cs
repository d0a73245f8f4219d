/*
 * Provides two static dispatchers, one keyed by PhotonEvents and one by RoundEvents, shared across
 * the program.
 */
namespace FurFight.Framework.EventSystem
{
    public sealed class PhotonEventHolder
    {
        public static EventManager<PhotonEvents> Dispatcher = new EventManager<PhotonEvents>();
    }

    public sealed class RoundEventHolder
    {
        public static EventManager<RoundEvents> Dispatcher = new EventManager<RoundEvents>();
    }
}
