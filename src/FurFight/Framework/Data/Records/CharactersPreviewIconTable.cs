/*
 * Holds character preview icon records plus two inspector-assigned sprites, one for an unknown
 * character and one as the general default.
 */
using ValviLix.UnityDatabase.Tables;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    public sealed class CharactersPreviewIconTable : BaseTable<CharacterPreviewIconRecord>
    {
        /// <summary>
        /// Kept separate from the default sprite, so a caller can show a distinct image when no
        /// character is known.
        /// </summary>
        [SerializeField] private Sprite unknownCharacter;
        [SerializeField] private Sprite defaultSprite;

        public Sprite UnknownCharacter => unknownCharacter;
        public Sprite DefaultSprite => defaultSprite;
    }
}
