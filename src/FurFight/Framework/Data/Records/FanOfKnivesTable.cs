/*
 * Typed table of fan of knives records; it adds no members to the base table.
 */
using ValviLix.UnityDatabase.Tables;

namespace FurFight.Framework.Data.Records
{
    public sealed class FanOfKnivesTable : BaseTable<FanOfKnivesRecord>
    {
        
    }
}
