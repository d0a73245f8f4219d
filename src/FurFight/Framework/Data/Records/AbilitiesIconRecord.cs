/*
 * Database record mapping an ability type and numeric id to an icon sprite, with values filled in
 * through Unity serialization and exposed read-only.
 */
using System;
using ValviLix.UnityDatabase.Records;
using FurFight.Gameplay.Abilities;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class AbilitiesIconRecord : BaseRecord
    {
        /// <summary>
        /// Private fields are marked SerializeField so Unity stores and edits them, while code can
        /// only read them through the getters.
        /// </summary>
        [SerializeField]
        private AbilityTypes abilityType;

        [SerializeField]
        private int abilityId;

        [SerializeField]
        private Sprite icon;

        public AbilitiesIconRecord() { }

        public AbilityTypes AbilityType
        {
            get
            {
                return abilityType;
            }
        }

        public int AbilityId
        {
            get
            {
                return abilityId;
            }
        }

        public Sprite Icon
        {
            get
            {
                return icon;
            }
        }
    }
}
