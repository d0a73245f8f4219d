/*
 * A serialized record that points to one table asset; the runtime database searches these records
 * to find tables by record type.
 */
using System;
using UnityEngine;
using ValviLix.UnityDatabase.Tables;

namespace ValviLix.UnityDatabase.Records
{
    [Serializable]
    public sealed class TableRecord : BaseRecord
    {
        [SerializeField]
        private ScriptableObjectTable table;

        public TableRecord()
        { }

        public ScriptableObjectTable Table { get { return table; } }
    }
}
