/*
 * Holds a store item's id, display name, description, rarity tag and content type, all fixed once
 * it is built.
 */
using FurFight.Framework.Store.StoreContent;

namespace FurFight.Framework.Store {
    public sealed class StoreItemInfo {
        public StoreItemInfo(string itemId, string displayName, string description, string itemRarity,
            ContentType itemType) {
            ItemId = itemId;
            DisplayName = displayName;
            Description = description;
            ItemRarity = itemRarity;
            ItemType = itemType;
        }

        /// <summary>
        /// Private setters mean only the constructor assigns these values.
        /// </summary>
        public string ItemId { get; private set; }
        public string DisplayName { get; private set; }
        public string Description { get; private set; }
        public string ItemRarity { get; private set; }
        public ContentType ItemType { get; private set; }
    }
}
