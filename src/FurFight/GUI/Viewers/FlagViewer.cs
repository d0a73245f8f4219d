/*
 * Shows the player's country flag on an SVGImage each time the object is enabled. It loads the
 * Resources asset at Flags/ plus the lowercased country code, e.g. "Flags/us". When no such asset
 * exists, the previous graphic stays.
 */
namespace FurFight.GUI.Viewers
{
    using System.IO;
    using Framework.Server.Helpers;
    using SVGImporter;
    using UnityEngine;

    [RequireComponent(typeof(SVGImage))]
    public sealed class FlagViewer : BaseViewer
    {
        private const string FLAGS_FOLDER = "Flags";

        private SVGImage svgImage;

        protected override void Awake()
        {
            base.Awake();
            svgImage = GetComponent<SVGImage>();
        }

        void OnEnable()
        {
            Show();
        }      

        public override void Show()
        {
            base.Show();

            var flagAsset = Resources.Load<SVGAsset>(Path.Combine(FLAGS_FOLDER, DataHelper.GlobalData.CountryCode.ToLower()));

            if (flagAsset != null)
            {
                svgImage.vectorGraphics = flagAsset;
            }
        }
    }
}
