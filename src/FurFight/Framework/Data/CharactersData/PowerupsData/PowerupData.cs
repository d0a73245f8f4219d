/*
 * Serializable state of one powerup: its type name, activity and unlock flags, and level.
 */
using System;

namespace FurFight.Framework.Data.CharactersData.PowerupsData
{   
    [Serializable]
    public class PowerupData
    {
        public string PowerupType { get; set; }

        public bool Activity { get; set; }

        public bool Unlocked { get; set; }

        public int PowerupLevel { get; set; }
    }
}
