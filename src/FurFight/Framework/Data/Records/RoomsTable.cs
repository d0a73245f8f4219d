/*
 * Typed table of room records; it adds no members to the base table.
 */
using ValviLix.UnityDatabase.Tables;

namespace FurFight.Framework.Data.Records
{
    public sealed class RoomsTable : BaseTable<RoomRecord>
    {

    }
}
