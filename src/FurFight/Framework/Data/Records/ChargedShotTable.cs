/*
 * Typed table of charged shot records; it adds no members to the base table.
 */
using ValviLix.UnityDatabase.Tables;

namespace FurFight.Framework.Data.Records
{
    public sealed class ChargedShotTable : BaseTable<ChargedShotRecord>
    {
        
    }
}
