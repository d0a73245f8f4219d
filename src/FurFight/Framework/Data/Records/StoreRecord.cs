/*
 * Serializable record type with no fields of its own beyond its base class.
 */
using System;
using ValviLix.UnityDatabase.Records;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class StoreRecord : BaseRecord
    {

    }
}
