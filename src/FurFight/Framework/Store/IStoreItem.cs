/*
 * Store item contract: currency, item info, image and an upgradable flag. It adds unlock and
 * upgrade operations, a settable unlock flag and a StateChanged event.
 */
using System;
using FurFight.Framework.Economics;
using UnityEngine;

namespace FurFight.Framework.Store
{
    public interface IStoreItem
    {
        event Action StateChanged;

        ICurrency Currency { get; }
        StoreItemInfo ItemInfo { get; }
        bool Upgradable { get; }
        Sprite ItemImage { get; }

        bool IsUnlocked { get; set; }
        void UnlockItem();
        void UpgradeItem();
    }
}
