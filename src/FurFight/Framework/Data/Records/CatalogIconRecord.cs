/*
 * Database record describing a catalog item for display: id, icon, name, rarity, type and class,
 * set through Unity serialization and read-only from code.
 */
using System;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class CatalogIconRecord : BaseRecord
    {
        [SerializeField]
        private string itemId = string.Empty;

        [SerializeField]
        private Sprite icon;

        [SerializeField]
        private string itemName = string.Empty;

        /// <summary>
        /// Rarity defaults to Common and the other strings to empty, so the getters return those
        /// values when the data leaves a field unset.
        /// </summary>
        [SerializeField]
        private string itemRarity = "Common";

        [SerializeField]
        private string itemType = string.Empty;

        [SerializeField]
        private string itemClass = string.Empty;

        public CatalogIconRecord() { }

        public string ItemId
        {
            get
            {
                return itemId;
            }
        }

        public Sprite Icon
        {
            get
            {
                return icon;
            }
        }

        public string ItemName
        {
            get
            {
                return itemName;
            }
        }

        public string ItemRarity
        {
            get
            {
                return itemRarity;
            }
        }

        public string ItemClass
        {
            get
            {
                return itemClass;
            }
        }

        public string ItemType
        {
            get
            {
                return itemType;
            }
        }
    }
}
