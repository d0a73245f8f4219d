/*
 * The table of table records: the root asset the runtime database searches to find every other
 * table.
 */
using ValviLix.UnityDatabase.Records;

namespace ValviLix.UnityDatabase.Tables
{
    public sealed class TablesDatabase : BaseTable<TableRecord>
    {
        public TablesDatabase()
        { }
    }
}
