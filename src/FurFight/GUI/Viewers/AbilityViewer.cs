/*
 * Shows one ability, keyed by a string ability type, as an icon, a localized title and a localized
 * description; each of the three parts is filled only when its field is assigned. The icon comes
 * from the ability icon table in the runtime database, and both text ids are built from the same
 * ability type string.
 */
using FurFight.Framework.Data.Records;
using FurFight.Framework.Localization;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using ValviLix.UnityDatabase;
using System.Collections.Generic;

namespace FurFight.GUI.Viewers
{
    public sealed class AbilityViewer : BaseTargetViewer<string>
    {
        [SerializeField]
        private Image abilityIcon;

        [SerializeField]
        private LocalizedText abilityTitle;

        [SerializeField]
        private LocalizedText abilityDescription;


        public override void Show(string abilityType)
        {
            base.Show(abilityType);

            if (abilityIcon != null)
            {
                IEnumerable<AbilitiesIconRecord> abilityIconRecords = UDB.RuntimeInstance.GetTable<AbilitiesIconRecord>().Records;
                // Matches the first record whose enum AbilityType, converted to a string, equals
                // the given key.
                abilityIcon.sprite = abilityIconRecords.FirstOrDefault(r => r.AbilityType.ToString() == abilityType).Icon;
            }

            if (abilityTitle != null)
            {
                // For a type named Dash the ids become DashName and DashDesc.
                abilityTitle.TextId = abilityType + "Name";
            }

            if (abilityDescription != null)
            {
                abilityDescription.TextId = abilityType + "Desc";
            }
        }
    }
}
