/*
 * Serializable pairing of a current CharacterEquipmentData entry with a list of per-character
 * entries.
 */
using System;
using System.Collections.Generic;

namespace FurFight.Framework.Data.CharactersData.EquipmentData
{ 
    [Serializable]
    public class CharactersEquipmentData
    {
        public CharacterEquipmentData Current { get; set; }

        public List<CharacterEquipmentData> CharactersData { get; set; }
    }
}
