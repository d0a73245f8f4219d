/*
 * Fills a character info panel from a character name: the name label, the powerups PowerupsHelper
 * reports as equipped on that character, and two ability viewers. The abilities come from the
 * first CharacterRecord with a matching name in the runtime database. Its BasicAbilityType and
 * SpecialAbilityType enums are converted to strings, the key AbilityViewer uses for its icon
 * lookup and text ids.
 */
using FurFight.Framework.Data.CharactersData.PowerupsData;
using FurFight.Framework.Data.Records;
using FurFight.Framework.Helpers;
using FurFight.Framework.Localization;
using FurFight.Framework.Services;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using ValviLix.UnityDatabase;

namespace FurFight.GUI.Viewers
{
    public sealed class CharacterInfoViewer : BaseTargetViewer<string>
    {
        [SerializeField]
        private Text characterName;

        [SerializeField]
        private PowerupsViewer powerupsViewer;

        [SerializeField]
        private AbilityViewer basicAbilityViewer;

        [SerializeField]
        private AbilityViewer specialAbilityViewer;


        public override void Show(string characterName)
        {
            base.Show(characterName);

            // this. separates the Text field from the parameter of the same name.
            this.characterName.text = characterName;

            IEnumerable<PowerupData> equippedPowerups = Container.Get<PowerupsHelper>().GetCharacterEquippedPowerups(characterName);
            powerupsViewer.Show(new PowerupsViewer.PowerupsViewerData(equippedPowerups));

            IEnumerable<CharacterRecord> characterRecords = UDB.RuntimeInstance.GetTable<CharacterRecord>().Records;

            // The same record lookup runs twice, once for each ability.
            basicAbilityViewer.Show(characterRecords.FirstOrDefault(r => r.CharacterName == characterName).BasicAbilityType.ToString());
            specialAbilityViewer.Show(characterRecords.FirstOrDefault(r => r.CharacterName == characterName).SpecialAbilityType.ToString());
        }
    }
}
