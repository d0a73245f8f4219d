/*
 * A generic table asset that holds a serialized list of records of one type, found by Id.
 * RecordType reports that type so the runtime database can pick this table.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ValviLix.UnityDatabase.Records;

namespace ValviLix.UnityDatabase.Tables
{
    public abstract class BaseTable<TRecord> : ScriptableObjectTable, ITable<TRecord> where TRecord : class, IRecord
    {
        [SerializeField]
        private List<TRecord> records = new List<TRecord>();

        protected BaseTable()
        { }

        public TRecord GetRecord(int id)
        {
            // With duplicate ids, the first record in list order is returned; when nothing
            // matches, the result is null.
            return records.FirstOrDefault(r => r.Id == id);
        }

        public TRecord NextRecord(int id)
        {
            TRecord record = GetRecord(id);

            if (record == null)
            {
                return null;
            }

            int index = records.IndexOf(record);

            if (index < 0)
            {
                return null;
            }

            // ElementAtOrDefault gives null past the end, e.g. for records with ids 5, 7, 9 in
            // that order, NextRecord(7) returns record 9 and NextRecord(9) returns null.
            index++;
            return records.ElementAtOrDefault(index);
        }

        public IEnumerable<TRecord> Records { get { return records; } }

        public override System.Type RecordType { get { return typeof(TRecord); } }
    }
}
