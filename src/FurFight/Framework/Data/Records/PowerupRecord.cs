/*
 * Describes one powerup at a given level: its id, name, ability type, and a set of stat effects.
 * The stat effects are stored as three serialized arrays for effect type, amount and a visibility
 * flag. The getters hand out those arrays directly, so a caller that changes an element changes
 * the record itself.
 */
using FurFight.Gameplay.Abilities;
using System;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class PowerupRecord : BaseRecord
    {

        [SerializeField] private string      powerupId = string.Empty;
        [SerializeField] private string      powerupName = string.Empty;
        [SerializeField] private int powerupLevel;
        /// <summary>
        /// This default applies only when the asset holds no value for the field.
        /// </summary>
        [SerializeField] private AbilityTypes powerupType = AbilityTypes.HealthPack;
        /// <summary>
        /// The three stat arrays are separate, and nothing here keeps their lengths equal, so code
        /// that pairs them by index must check that each index exists in all three.
        /// </summary>
        [SerializeField] private AbilityEffectTypes[] statTypes;
        [SerializeField] private float[]     statAmounts;
        [SerializeField] private bool[]      isStatShown;

        private struct PowerupStat
        {
            AbilityEffectTypes statType;
            float statAmount;
            bool isShowStat;
        }

        public string                               PowerupId { get { return powerupId; } }
        public string                               PowerupName { get { return powerupName; } }
        public AbilityTypes                         PowerupType { get { return powerupType; } }
        public int                                  PowerupLevel { get { return powerupLevel; } }
        public AbilityEffectTypes[]                 StatTypes { get { return statTypes; } }
        public float[]                              StatAmounts { get { return statAmounts; } }
        public bool[]                               IsStatShown { get { return isStatShown; } }
    }
}
