/*
 * Non-generic base for table assets, so code can hold any table and ask which record type it
 * stores.
 */
using UnityEngine;

namespace ValviLix.UnityDatabase.Tables
{
    public abstract class ScriptableObjectTable : ScriptableObject
    {
        public abstract System.Type RecordType { get; }

        protected ScriptableObjectTable()
        { }
    }
}
