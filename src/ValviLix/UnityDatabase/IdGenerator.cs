/*
 * Holds INVALID_ID, -1, as the shared marker for an invalid id; as a const it is inlined into
 * callers.
 */
namespace ValviLix.UnityDatabase
{
    public static class IdGenerator
    {
        public const int INVALID_ID = -1;
    }
}
