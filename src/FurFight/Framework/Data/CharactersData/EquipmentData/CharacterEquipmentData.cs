/*
 * Serializable record of one character name and the weapon, helmet and skin ids selected for it.
 */
using System;

namespace FurFight.Framework.Data.CharactersData.EquipmentData
{ 
    [Serializable]
    public class CharacterEquipmentData
    {
        public string CharacterName { get; set; }
        public string SelectedWeaponId { get; set; }
        public string SelectedHelmetId { get; set; }
        public string SelectedSkinId { get; set; }
    }
}
