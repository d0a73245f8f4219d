/*
 * Holds tuning values for one level of a dagger ability: a damage range, cooldown, dash distance
 * and speed, and ability reach, all loaded from the serialized asset and exposed read-only.
 */
using FurFight.Gameplay.Abilities;
using System;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class DaggerRecord : BaseRecord
    {
        [SerializeField] private int   level;
        [SerializeField] private float damageMin;
        [SerializeField] private float damageMax;
        [SerializeField] private float cooldown;
        [SerializeField] private float dashRange;
        [SerializeField] private float dashVelocity;
        [SerializeField] private float abilityRange;
        /// <summary>
        /// Has no initializer and no SerializeField attribute, so Unity never assigns it, and it
        /// always holds the enum's zero value.
        /// </summary>
        private AbilityTypes abilityType;

        public AbilityTypes    AbilityType { get { return abilityType; } }
        public int    Level { get { return level; } }
        public float  DamageMin { get { return damageMin; } }
        public float  DamageMax { get { return damageMax; } }
        public float  Cooldown { get { return cooldown; } }
        public float  DashRange { get { return dashRange; } }
        public float  DashVelocity { get { return dashVelocity; } }
        public float  AbilityRange { get { return abilityRange; } }
    }
}
