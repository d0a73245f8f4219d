/*
 * Looks up the icon sprite for an ability id in the database tables, falling back to the icon
 * table's default sprite.
 */
using ValviLix.UnityDatabase;
using FurFight.Framework.Data.Records;
using System.Linq;
using UnityEngine;

namespace FurFight.Framework.Helpers
{
    public sealed class AbilityHelper
    {
        public static Sprite GetAbilitySprite(int abilityId)
        {
            var abilityRecords = UDB.RuntimeInstance.GetTable<AbilitiesIconRecord>().Records;
            var defaultSprite = UDB.RuntimeInstance.GetTableDirectly<AbilitiesIconTable>().DefaultSprite;
            // When no record matches, FirstOrDefault yields null, so the default sprite is
            // returned unchanged.
            AbilitiesIconRecord record = abilityRecords.FirstOrDefault(ability => ability.AbilityId == abilityId);
            if( null != record ) { defaultSprite = record.Icon; }
            return defaultSprite;
        }
    }
}
