/*
 * Finds tables and records by walking the table records of one tables database. It matches each
 * table's RecordType against the requested record type. GetRecord goes through that lookup and
 * returns the default value when no table matches. GetTableDirectly matches by table class
 * instead. A null tables database is logged at construction, and after that every lookup returns
 * null or the default value.
 */
using System.Linq;
using UnityEngine;
using ValviLix.UnityDatabase.Records;
using ValviLix.UnityDatabase.Tables;

namespace ValviLix.UnityDatabase
{
    public sealed class RuntimeUnityDatabase : IRuntimeUnityDatabase
    {
        private readonly ITable<TableRecord> tablesDatabase;

        public RuntimeUnityDatabase(ITable<TableRecord> tablesDatabase)
        {
            if (tablesDatabase == null)
            {
                Debug.LogError("RuntimeUnityDatabase: invalid value of Tables Database");
                return;
            }

            this.tablesDatabase = tablesDatabase;
        }

        ITable<TRecord> IRuntimeUnityDatabase.GetTable<TRecord>()
        {
            return GetTable<TRecord>();
        }

        TRecord IRuntimeUnityDatabase.GetRecord<TRecord>(int recordId)
        {
            ITable<TRecord> table = GetTable<TRecord>();

            if (table != null)
            {
                return table.GetRecord(recordId);
            }

            return default(TRecord);
        }

        TTable IRuntimeUnityDatabase.GetTableDirectly<TTable>()
        {
            if (tablesDatabase == null)
            {
                return null;
            }

            // OfType drops null tables and tables of other classes, so only the first table of
            // type TTable is returned.
            return tablesDatabase.Records.Select(r => r.Table).OfType<TTable>().FirstOrDefault();
        }

        private ITable<TRecord> GetTable<TRecord>() where TRecord : IRecord
        {
            if (tablesDatabase == null)
            {
                return null;
            }

            ITable<TRecord> table = null;

            foreach (TableRecord r in tablesDatabase.Records)
            {
                if ((r == null) || (r.Table == null))
                {
                    continue;
                }

                // When several tables share a record type, the loop keeps going and the last
                // matching table is returned.
                if (r.Table.RecordType == typeof(TRecord))
                {
                    // The as cast gives null for a table whose RecordType matches but that does
                    // not implement ITable of that record type.
                    table = r.Table as ITable<TRecord>;
                }
            }

            return table;
        }
    }
}
