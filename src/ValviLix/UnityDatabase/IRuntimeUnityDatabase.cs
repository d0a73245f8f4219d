/*
 * Runtime database contract: fetch a table or a single record by id for an IRecord type, or fetch
 * a table deriving from ScriptableObjectTable directly.
 */
using ValviLix.UnityDatabase.Tables;
using ValviLix.UnityDatabase.Records;

namespace ValviLix.UnityDatabase
{
    public interface IRuntimeUnityDatabase
    {
        ITable<TRecord> GetTable<TRecord>() where TRecord : IRecord;
        TRecord GetRecord<TRecord>(int recordId) where TRecord : IRecord;

        TTable GetTableDirectly<TTable>() where TTable : ScriptableObjectTable;
    }
}
