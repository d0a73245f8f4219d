/*
 * Shows one store category as a pooled set of StoreItemViewer tiles and tracks which tile is
 * selected. Show hides the whole pool, grows it to the item count and shows one tile per item. It
 * then selects the tile matching the current item, or the first tile. Selecting a tile raises
 * ItemChosen, clears the other tiles and fills the description panel.
 */
using FurFight.Framework.Store;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FurFight.GUI.Viewers {
    public sealed class StoreCategoryViewer : BaseTargetViewer<StoreCategoryViewer.StoreCategoryViewerData> {
        #region Fields
        [SerializeField] private StoreItemViewer storeItemViewerPrefab;
        [SerializeField] private CustomToggleGroup content;
        [SerializeField] private DescriptionPanelViewer itemDescriptionPanelViewer;

        /// <summary>
        /// The pool of tiles is kept across Show calls and only grows.
        /// </summary>
        private List<StoreItemViewer> viewers = new List<StoreItemViewer>();
        #endregion
        #region Events
        public event Action<StoreItemViewer> ItemChosen = a => { };
        #endregion
        #region Methods
        public override void Show(StoreCategoryViewerData target) {
            base.Show(target);
            if(Target != null) {
                // Unsubscribing first leaves each tile with a single OnItemSelected handler once
                // it is subscribed again below.
                if(viewers.Any()) {
                    viewers.ForEach(v => {
                        v.Chosen -= OnItemSelected;
                        v.Hide();
                        v.gameObject.SetActive(false);
                    });
                }

                // With 2 pooled tiles and 4 items, two tiles are created. With 5 tiles and 3 items
                // none are created, and the last two tiles stay inactive.
                while(Target.categoryItems.Count() > viewers.Count) {
                    var newViewer = Instantiate(storeItemViewerPrefab);
                    newViewer.transform.SetParent(content.transform);
                    newViewer.transform.localPosition = storeItemViewerPrefab.transform.localPosition;
                    newViewer.transform.localScale = storeItemViewerPrefab.transform.localScale;
                    viewers.Add(newViewer);
                }

                // categoryItems is an IEnumerable, so Count and ElementAtOrDefault enumerate it
                // again on each call.
                for(int i = 0; i < Target.categoryItems.Count(); i++) {
                    viewers[i].Chosen += OnItemSelected;
                    viewers[i].Show(Target.categoryItems.ElementAtOrDefault(i));
                    viewers[i].gameObject.SetActive(true);
                }

                // The current item matches by id or display name among the tiles shown.
                var foundViewer = viewers.Take(Target.categoryItems.Count()).FirstOrDefault(v => {
                    var storeItem = v.GetData();
                    return storeItem != null && (storeItem.ItemInfo.ItemId == Target.currentItemId || storeItem.ItemInfo.DisplayName == Target.currentItemId);
                });

                if(foundViewer != null) {
                    // Select raises Chosen, so this runs OnItemSelected and announces the first
                    // selected item.
                    foundViewer.Select();
                }
                else {
                    // The null-conditional covers an empty pool.
                    viewers.FirstOrDefault()?.Select();
                }

            }
        }

        /// <summary>
        /// Tiles are hidden and unsubscribed, but their GameObjects stay active.
        /// </summary>
        public override void Hide() {
            if(viewers.Any()) {
                viewers.ForEach(v => {
                    v.Chosen -= OnItemSelected;
                    v.Hide();
                });
            }
            base.Hide();
        }

        private void OnItemSelected(StoreItemViewer viewer) {
            ItemChosen(viewer);
            // Clears the highlight on every other tile; the chosen tile turned on its own
            // highlight in Select.
            viewers.ForEach(v => {
                if(v != viewer) {
                    v.Deselect();
                }
            });

            itemDescriptionPanelViewer.Show(viewer.GetData());
        }
        #endregion
        #region Nested
        public sealed class StoreCategoryViewerData {
            public readonly string currentItemId = string.Empty;
            public readonly IEnumerable<IStoreItem> categoryItems;

            public StoreCategoryViewerData(string currentItemId, IEnumerable<IStoreItem> categoryItems) {
                this.currentItemId = currentItemId;
                this.categoryItems = categoryItems;
            }
        }

        #endregion
    }
}
