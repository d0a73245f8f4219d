/*
 * Shows one store item tile with its image, a lock overlay while the item is locked, and a price
 * unless the item is unlocked and not upgradable. Select highlights the tile and raises Chosen.
 * Deselect only removes the highlight and raises nothing.
 */
using FurFight.Framework.Store;
using UnityEngine;
using System;

namespace FurFight.GUI.Viewers {
    public sealed class StoreItemViewer : BaseTargetViewer<IStoreItem> {
        #region Fields
        [SerializeField] private UnityEngine.UI.Image itemImage;
        [SerializeField] private UnityEngine.UI.Image lockImage;
        [SerializeField] private UnityEngine.UI.Image selectedImage;
        [SerializeField] private CurrencyViewer currencyViewer;
        #endregion
        #region Events
        /// <summary>
        /// Starts with an empty handler, so Select can raise it without a null check.
        /// </summary>
        public event Action<StoreItemViewer> Chosen = a => { };
        #endregion
        #region Methods
        public IStoreItem GetData() {
            return Target;
        }

        public override void Show(IStoreItem target) {
            base.Show(target);
            if(Target != null) {
                itemImage.sprite = Target.ItemImage;
                lockImage.enabled = !Target.IsUnlocked;
                // A locked item, or an unlocked one that can still be upgraded, shows its
                // currency.
                if(Target.IsUnlocked && !Target.Upgradable) {
                    currencyViewer.Hide();
                }
                else {
                    currencyViewer.Show(Target.Currency);
                }
            }
        }

        public void Deselect() {
            selectedImage.gameObject.SetActive(false);
        }

        public void Select() {
            selectedImage.gameObject.SetActive(true);
            Chosen(this);
        }

        #endregion
    }
}
