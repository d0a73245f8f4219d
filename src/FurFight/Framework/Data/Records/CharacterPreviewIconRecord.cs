/*
 * Ties a numeric character id and a name to the sprite and material used for that character's
 * preview, all set in the inspector and exposed read-only.
 */
using System;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class CharacterPreviewIconRecord : BaseRecord
    {
        [SerializeField] private int      characterId;
        /// <summary>
        /// Starts empty rather than null, so readers get a usable string when the field was never
        /// filled in.
        /// </summary>
        [SerializeField] private string   characterName = string.Empty;
        [SerializeField] private Sprite   icon;
        [SerializeField] private Material material;

        public string CharacterName { get { return characterName; } }
        public int    CharacterId   { get { return characterId; } }
        public Sprite Icon     { get { return icon; } }
        public Material Material { get { return material; } }
    }
}
