/*
 * Serializable powerup state of one character, with separate lists for all its powerups and the
 * equipped ones.
 */
using System;
using System.Collections.Generic;

namespace FurFight.Framework.Data.CharactersData.PowerupsData
{    
    [Serializable]
    public class CharacterPowerupsData
    {
        public string CharacterName { get; set; }

        public List<PowerupData> Powerups { get; set; }

        public List<PowerupData> EquippedPowerups { get; set; }
    }
}
