/*
 * Holds tuning values for one level of a two-hander ability: a damage range, cooldown, reach and
 * sweep angle, all loaded from the serialized asset and exposed through read-only getters.
 */
using FurFight.Gameplay.Abilities;
using System;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class TwoHanderRecord : BaseRecord
    {
        [SerializeField] private int            level;
        [SerializeField] private float          damageMin;
        [SerializeField] private float          damageMax;
        [SerializeField] private float          cooldown;
        [SerializeField] private float          abilityRange;
        [SerializeField] private float          angle;
        /// <summary>
        /// Not serialized, so Unity leaves the initializer value in place for every record.
        /// </summary>
        private AbilityTypes          abilityType = AbilityTypes.MeerkatBasic;

        public AbilityTypes                AbilityType { get { return abilityType; } }
        public int                Level { get { return level; } }
        public float              DamageMin { get { return damageMin; } }
        public float              DamageMax { get { return damageMax; } }
        public float              Cooldown { get { return cooldown; } }
        public float              AbilityRange { get { return abilityRange; } }
        public float              Angle { get { return angle; } }
    }
}
