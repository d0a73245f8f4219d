/*
 * Holds catalog icon records and one inspector-assigned sprite, exposed read-only, for use as the
 * default icon.
 */
using ValviLix.UnityDatabase.Tables;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    public sealed class CatalogIconsTable : BaseTable<CatalogIconRecord>
    {
        [SerializeField] private Sprite defaultSprite;

        public Sprite DefaultSprite => defaultSprite;
    }
}
