/*
 * Describes one playable character: its string id and name, which ability types drive its basic
 * and special attacks, and the powerups holder it carries. Unity fills every field from serialized
 * data, and the class only exposes getters, so values change only through the asset.
 */
using System;
using FurFight.Gameplay.Abilities;
using FurFight.Gameplay.Abilities.Powerups;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class CharacterRecord : BaseRecord
    {
        /// <summary>
        /// Both string fields start empty instead of null, so comparisons and display work before
        /// any data is assigned.
        /// </summary>
        [SerializeField] private string      characterId = string.Empty;
        [SerializeField] private string      characterName = string.Empty;
        [SerializeField] private AbilityTypes           basicAbilityType;
        [SerializeField] private AbilityTypes           specialAbilityType;
        /// <summary>
        /// Returned as stored; this record neither creates nor copies it.
        /// </summary>
        [SerializeField] private PowerupsHolder         powerupsHolder;

        public string               CharacterId       { get { return characterId; } }
        public string               CharacterName     { get { return characterName; } }
        public AbilityTypes         BasicAbilityType  { get { return basicAbilityType; } }
        public AbilityTypes         SpecialAbilityType{ get { return specialAbilityType; } }
        public PowerupsHolder       PowerupsHolder    { get { return powerupsHolder; } }
    }
}
