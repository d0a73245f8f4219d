/*
 * Store content contract: Load yields items, and Select, UnlockItem and UpgradeItem each act on
 * one item. CurrentIndex returns a string.
 */
using System.Collections.Generic;

namespace FurFight.Framework.Store.StoreContent
{
    public interface IStoreContent
    {
        bool UpdateCharacterView { get; }

        string CurrentIndex();
        IEnumerable<IStoreItem> Load();

        void Select(IStoreItem item);
        void UnlockItem(IStoreItem item);
        void UpgradeItem(IStoreItem item);
    }
}
