/*
 * Holds tuning values for one level of a charged shot: a damage range, cooldown, projectile speed
 * and range, spread angle, projectile count and stun length. Fields load from the serialized asset
 * and are exposed through read-only getters.
 */
using FurFight.Gameplay.Abilities;
using System;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class ChargedShotRecord : BaseRecord
    {
        [SerializeField] private int           level;
        [SerializeField] private float         damageMin;
        [SerializeField] private float         damageMax;
        [SerializeField] private float         cooldown;
        [SerializeField] private float         projectileVelocity;
        [SerializeField] private float         projectileRange;
        /// <summary>
        /// Angle and projectile count are stored side by side as raw numbers; this record does not
        /// work out how projectiles are spread within the angle.
        /// </summary>
        [SerializeField] private float         angle;
        /// <summary>
        /// An int with no lower bound here, so zero or a negative value in the asset passes through
        /// unchanged.
        /// </summary>
        [SerializeField] private int           numberOfProjectiles;
        [SerializeField] private float         stunDuration;
        /// <summary>
        /// Not marked for serialization, so Unity never writes it from the asset, and every record
        /// returns the initializer value.
        /// </summary>
        private AbilityTypes         abilityType = AbilityTypes.LemurSpecial;

        public AbilityTypes               AbilityType { get { return abilityType; } }
        public int               Level { get { return level; } }
        public float             DamageMin { get { return damageMin; } }
        public float             DamageMax { get { return damageMax; } }
        public float             Cooldown { get { return cooldown; } }
        public float ProjectileVelocity { get { return projectileVelocity; } }
        public float ProjectileRange { get { return projectileRange; } }
        public float             Angle { get { return angle; } }
        public int NumberOfProjectiles { get { return numberOfProjectiles; } }
        public float             StunDuration { get { return stunDuration; } }
    }
}
