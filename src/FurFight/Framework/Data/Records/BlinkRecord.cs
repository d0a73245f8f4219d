/*
 * Database record of per-level tuning values for one ability: level, a damage range, cooldown,
 * teleport range, and an area effect with its size and duration, all read-only from code.
 */
using System;
using ValviLix.UnityDatabase.Records;
using FurFight.Gameplay.Abilities;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class BlinkRecord : BaseRecord
    {
        /// <summary>
        /// Serialized fields are set through Unity data and only exposed by getters, so code cannot
        /// change them.
        /// </summary>
        [SerializeField]
        private int level;

        [SerializeField]
        private float damageMin;

        [SerializeField]
        private float damageMax;

        [SerializeField]
        private float cooldown;

        [SerializeField]
        private float teleportRange;

        [SerializeField]
        private float aoe;

        [SerializeField]
        private float aoeDuration;

        /// <summary>
        /// abilityType is private and has no SerializeField attribute, so Unity does not store it
        /// and every instance reports SlowLorisSpecial from this initializer.
        /// </summary>
        private AbilityTypes abilityType = AbilityTypes.SlowLorisSpecial;

        public BlinkRecord() { }

        public AbilityTypes AbilityType
        {
            get
            {
                return abilityType;
            }
        }

        public int Level
        {
            get
            {
                return level;
            }
        }

        public float DamageMin
        {
            get
            {
                return damageMin;
            }
        }

        public float DamageMax
        {
            get
            {
                return damageMax;
            }
        }

        public float Cooldown
        {
            get
            {
                return cooldown;
            }
        }

        public float TeleportRange
        {
            get
            {
                return teleportRange;
            }
        }

        public float Aoe
        {
            get
            {
                return aoe;
            }
        }

        public float AoeDuration
        {
            get
            {
                return aoeDuration;
            }
        }
    }
}
