/*
 * Shows one screenshot tile whose picture comes from an ITextureLoader. Show subscribes to the
 * loader's Loaded and Error events and shows a loading indicator until one of them fires. Hide
 * stops the loader and unsubscribes. Clicking raises Chosen with the shown sprite and the loader's
 * path.
 */
using FurFight.Framework.Controllers;
using UnityEngine;
using System;

namespace FurFight.GUI.Viewers {
    public sealed class ScreenShotViewer : BaseTargetViewer<ITextureLoader> {
        #region Fields
        [SerializeField] private UnityEngine.UI.Image picture;
        [SerializeField] private UnityEngine.UI.Image selectedImage;
        [SerializeField] private Sprite errorSprite;
        [SerializeField] private LoadingViewer loadingViewer;
        #endregion
        #region Events
        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action<Sprite, string> Chosen = (a, b) => { };
        #endregion
        #region BaseViewer
        public override void Show(ITextureLoader target) {
            base.Show(target);
            // A null target runs only the base Show, and no loader events are subscribed.
            if(target != null) {
                // Clearing the sprite blocks OnItemClicked from raising Chosen until a result
                // arrives.
                picture.sprite = null;
                loadingViewer.Show();
                Target.Loaded += OnPictureWasLoaded;
                Target.Error += OnLoadingError;
            }
        }

        public override void Hide() {
            if(Target != null) {
                Target.StopLoading();
                Target.Loaded -= OnPictureWasLoaded;
                Target.Error -= OnLoadingError;
            }
            base.Hide();
        }
        #endregion
        #region Methods
        public void Deselect() {
        }
        #endregion
        #region Callbacks
        public void OnItemClicked() {
            // After a loading error the picture holds the error sprite, which also passes this
            // check.
            if(Target != null && picture.sprite != null) {
                Chosen(picture.sprite, Target.Path);
            }
        }

        private void OnPictureWasLoaded(Texture2D texture) {
            loadingViewer.Hide();
            picture.sprite = Extensions.ToSprite(texture);
        }

        private void OnLoadingError(string errorMessage) {
            Debug.LogError(errorMessage);
            loadingViewer.Hide();
            picture.sprite = errorSprite;
        }
        #endregion
    }
}
