/*
 * Holds tuning values for one level of a charge ability: a damage range, cooldown, charge distance
 * and speed, and stun length. Each serialized field comes from the table asset, and the class
 * exposes read-only getters.
 */
using FurFight.Gameplay.Abilities;
using System;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class ChargeRecord : BaseRecord
    {
        [SerializeField] private int           level;
        /// <summary>
        /// DamageMin and DamageMax are stored as two separate numbers, and nothing here checks that
        /// the minimum is at or below the maximum.
        /// </summary>
        [SerializeField] private float         damageMin;
        [SerializeField] private float         damageMax;
        [SerializeField] private float         cooldown;
        [SerializeField] private float         chargeRange;
        [SerializeField] private float         chargeVelocity;
        [SerializeField] private float         stunDuration;
        /// <summary>
        /// Has no SerializeField attribute, so Unity never loads it from asset data, and every
        /// record reports the initializer value whatever the asset holds.
        /// </summary>
        private AbilityTypes abilityType = AbilityTypes.MeerkatBasic;

        public AbilityTypes               AbilityType { get { return abilityType; } }
        public int               Level { get { return level; } }
        public float             DamageMin { get { return damageMin; } }
        public float             DamageMax { get { return damageMax; } }
        public float             Cooldown { get { return cooldown; } }
        public float             ChargeRange { get { return chargeRange; } }
        public float             ChargeVelocity { get { return chargeVelocity; } }
        public float             StunDuration { get { return stunDuration; } }
    }
}
