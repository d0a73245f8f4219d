/*
 * Carries three inspector-assigned sprites for diamonds, coins and powerup upgrades alongside
 * store records, each exposed through a read-only property.
 */
using ValviLix.UnityDatabase.Tables;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    public sealed class StoreTable : BaseTable<StoreRecord>
    {
        [SerializeField] private Sprite diamondsSprite;
        [SerializeField] private Sprite coinsSprite;
        [SerializeField] private Sprite powerupUpgradesSprite;

        public Sprite DiamondsSprite => diamondsSprite;
        /// <summary>
        /// Returns the coins sprite under this property name.
        /// </summary>
        public Sprite CointsSprite => coinsSprite;
        public Sprite PowerupUpgradesSprite => powerupUpgradesSprite;
    }
}
