/*
 * Serializable wrapper around a sequence of CharacterPowerupsData entries, one per character.
 */
using System;
using System.Collections.Generic;

namespace FurFight.Framework.Data.CharactersData.PowerupsData
{    
    [Serializable]
    public class CharactersPowerupsData
    {
        public IEnumerable<CharacterPowerupsData> CharactersData { get; set; }
    }
}
