/*
 * Lists every file in the screenshots directory as tiles in a scroll view. Show makes one
 * TextureLoader per file path, reuses already created tiles by position, and instantiates new
 * tiles under the scroll content for the rest. Each tile is wired to open the preview when chosen
 * and then starts loading its file. Hide hides every created tile, which stops its loading.
 */
using FurFight.Framework.Constans;
using FurFight.Framework.Helpers;
using FurFight.Framework.Controllers;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FurFight.GUI.Viewers {
    public sealed class ScreenShotsViewer : BaseViewer {
        #region Fields
        [SerializeField] private ScreenShotViewer viewerPrefab = null;
        [SerializeField] private ScrollRect scroll = null;
        [SerializeField] private ScreenShotPreview preview = null;

        private Dictionary<string, ITextureLoader> textureLoaders = null;
        /// <summary>
        /// Tiles persist across Show calls and are reused in order; this list only grows.
        /// </summary>
        private List<ScreenShotViewer> createdViewers = new List<ScreenShotViewer>();
        #endregion
        #region BaseViewer
        public override void Show() {
            base.Show();
            if(Directory.Exists(GameConstants.SCREENSHOTS_DIRECTORY_PATH) && Directory.GetFiles(GameConstants.SCREENSHOTS_DIRECTORY_PATH).Any()) {
                var screenShots = Directory.GetFiles(GameConstants.SCREENSHOTS_DIRECTORY_PATH).ToList();
                textureLoaders = new Dictionary<string, ITextureLoader>();
                screenShots.ForEach(screenShot => textureLoaders.Add(screenShot, new TextureLoader()));

                int counter = 0;
                foreach(var textureLoader in textureLoaders) {
                    // With 3 existing tiles and 5 files, files 0 to 2 reuse tiles 0 to 2 and files
                    // 3 and 4 get new tiles. StartCoroutine runs CreateItem up to its first yield
                    // at once, so each new tile is already in the list before the next file is
                    // handled.
                    if(createdViewers.Any() && createdViewers.Count > counter) {
                        OnViewerReady(createdViewers[counter], textureLoader.Value, textureLoader.Key);
                    }
                    else {
                        StartCoroutine(CreateItem(textureLoader.Value, textureLoader.Key));
                    }
                    ++counter;
                }
            }
        }

        private void OnViewerReady(ScreenShotViewer viewer, ITextureLoader loader, string picturePath) {
            // Removing the handler before adding it keeps a reused tile from calling
            // OnScreenShotChosen twice.
            viewer.Chosen -= OnScreenShotChosen;
            viewer.Chosen += OnScreenShotChosen;
            // The tile subscribes to the loader's events in Show, so showing it before
            // StartLoading attaches the handlers before loading begins.
            viewer.Show(loader);
            loader.StartLoading(picturePath);
        }

        private IEnumerator CreateItem(ITextureLoader loader, string picturePath) {
            var newItem = Instantiate(viewerPrefab);
            newItem.transform.SetParent(scroll.content);
            // Copying the local values after SetParent makes the new tile match the prefab's
            // placement inside the content.
            newItem.transform.localPosition = viewerPrefab.transform.localPosition;
            newItem.transform.localRotation = viewerPrefab.transform.localRotation;
            newItem.transform.localScale = viewerPrefab.transform.localScale;
            newItem.Show(null);

            createdViewers.Add(newItem);
            OnViewerReady(newItem, loader, picturePath);
            yield return null;            
        }

        public override void Hide() {
            if(createdViewers.Any()) {
                createdViewers.ForEach(v => v.Hide());
            }
            base.Hide();
        }

        private void OnScreenShotChosen(Sprite sprite, string imagePath) {            
            preview.Show(new ScreenShotPreview.ScreenShotPreviewData(imagePath, sprite));
        }
        #endregion
    }
}
