/*
 * Record contract: every record exposes the integer Id that table lookups take.
 */
namespace ValviLix.UnityDatabase.Records
{
    public interface IRecord
    {
        int Id { get; }
    }
}
