/*
 * Holds achievement records and one inspector-assigned sprite, exposed read-only, for use as the
 * default image.
 */
using ValviLix.UnityDatabase.Tables;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    public sealed class AchievementsTable : BaseTable<AchievementRecord>
    {
        [SerializeField] private Sprite defaultSprite;

        public Sprite DefaultSprite => defaultSprite;
    }
}
