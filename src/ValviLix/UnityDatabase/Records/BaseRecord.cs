/*
 * Base for serialized database records; each record exposes a read-only Id that stays -1 unless
 * the serialized data sets it.
 */
using System;
using UnityEngine;

namespace ValviLix.UnityDatabase.Records
{
    [Serializable]
    public abstract class BaseRecord : IRecord
    {
        [SerializeField]
        private int id = -1;

        protected BaseRecord()
        { }

        public int Id { get { return id; } }
    }
}
