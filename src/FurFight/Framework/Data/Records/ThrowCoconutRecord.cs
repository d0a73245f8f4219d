/*
 * Holds tuning values for one level of a coconut throw: a damage range, cooldown, throw distance,
 * area of effect, a delay time and an air time, loaded from the serialized asset and exposed
 * read-only.
 */
using FurFight.Gameplay.Abilities;
using System;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class ThrowCoconutRecord : BaseRecord
    {
        [SerializeField] private int            level;
        [SerializeField] private float          damageMin;
        [SerializeField] private float          damageMax;
        [SerializeField] private float          cooldown;
        [SerializeField] private float          throwRange;
        [SerializeField] private float          aoe;
        [SerializeField] private float          delayTime;
        [SerializeField] private float          airTime;
        /// <summary>
        /// Without SerializeField, Unity never writes this from the asset, so every record reports
        /// the initializer value.
        /// </summary>
        private AbilityTypes          abilityType = AbilityTypes.SlowLorisBasic;

        public AbilityTypes                AbilityType { get { return abilityType; } }
        public int                Level { get { return level; } }
        public float              DamageMin { get { return damageMin; } }
        public float              DamageMax { get { return damageMax; } }
        public float              Cooldown { get { return cooldown; } }
        public float              ThrowRange { get { return throwRange; } }
        public float              Aoe { get { return aoe; } }
        public float              DelayTime { get { return delayTime; } }
        public float              AirTime { get { return airTime; } }
    }
}
