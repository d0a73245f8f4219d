/*
 * Holds ability icon records for lookup and one inspector-assigned sprite, exposed read-only, for
 * use as the default icon.
 */
using ValviLix.UnityDatabase.Tables;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    public sealed class AbilitiesIconTable : BaseTable<AbilitiesIconRecord>
    {
        [SerializeField] private Sprite defaultSprite;

        public Sprite DefaultSprite => defaultSprite;
    }
}
