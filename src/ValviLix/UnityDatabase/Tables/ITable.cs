/*
 * Table contract over IRecord types: all records, lookup by id, and a NextRecord relative to a
 * given id.
 */
using System.Collections.Generic;
using ValviLix.UnityDatabase.Records;

namespace ValviLix.UnityDatabase.Tables
{
    public interface ITable<TRecord> where TRecord : IRecord
    {
        TRecord GetRecord(int id);
        TRecord NextRecord(int id);
        IEnumerable<TRecord> Records { get; }
    }
}
