/*
 * Holds tuning values for one level of a fan of knives: a damage range, cooldown, projectile speed
 * and range, spread angle and projectile count, loaded from the serialized asset and exposed
 * through read-only getters.
 */
using FurFight.Gameplay.Abilities;
using System;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class FanOfKnivesRecord : BaseRecord
    {
        [SerializeField] private int         level;
        [SerializeField] private float       damageMin;
        [SerializeField] private float       damageMax;
        [SerializeField] private float       cooldown;
        [SerializeField] private float       projectileVelocity;
        [SerializeField] private float       projectileRange;
        [SerializeField] private float       angle;
        [SerializeField] private float numberOfProjectiles;
        /// <summary>
        /// Not marked for serialization, so Unity never fills it from the asset; every record
        /// reports the initializer value regardless of its data.
        /// </summary>
        private AbilityTypes       abilityType = AbilityTypes.RedPandaSpecial;

        public AbilityTypes             AbilityType { get { return abilityType; } }
        public int             Level { get { return level; } }
        public float           DamageMin { get { return damageMin; } }
        public float           DamageMax { get { return damageMax; } }
        public float           Cooldown { get { return cooldown; } }
        public float           ProjectileRange { get { return projectileRange; } }
        public float           ProjectileVelocity { get { return projectileVelocity; } }
        public float           Angle { get { return angle; } }
        public float NumberOfProjectiles { get { return numberOfProjectiles; } }
    }
}
