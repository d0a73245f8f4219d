/*
 * Shows a screenshot preview and shares it. Show stores the data through the base viewer and
 * places its sprite on the image. The share button sends the stored file path and the
 * application's product name to the SocialManager from the service container, then hides the
 * preview.
 */
using FurFight.Framework.Services;
using FurFight.Framework.Social;
using UnityEngine;

namespace FurFight.GUI.Viewers {
    public sealed class ScreenShotPreview : BaseTargetViewer<ScreenShotPreview.ScreenShotPreviewData> {
        #region Fields
        [SerializeField] UnityEngine.UI.Image screenShotImage;
        #endregion
        #region BaseViewer
        public override void Show(ScreenShotPreviewData target) {
            base.Show(target);
            
            screenShotImage.sprite = Target.image;
        }
        #endregion
        #region Callbacks
        public void OnShareButtonClicked() {
            // Without data or with an empty path the click does nothing, and the preview stays
            // open.
            if(Target != null && !string.IsNullOrEmpty(Target.imagePath)) {
                Container.Get<SocialManager>().GeneralShare(Target.imagePath, Application.productName);
                Hide();
            }
        }
        #endregion
        #region Nested
        public sealed class ScreenShotPreviewData {
            public readonly Sprite image;
            public readonly string imagePath = string.Empty;

            public ScreenShotPreviewData(string imagePath, Sprite image) {
                this.imagePath = imagePath;
                this.image = image;
            }
        }
        #endregion
    }
}
