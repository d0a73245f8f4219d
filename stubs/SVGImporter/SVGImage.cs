// Stand-in for SVG Importer's SVGImporter.SVGImage and SVGAsset: a component holding a blank vector asset; nothing is drawn.
using UnityEngine;

namespace SVGImporter
{
    public class SVGAsset : ScriptableObject
    {
    }

    public class SVGImage : MonoBehaviour
    {
        [SerializeField]
        private SVGAsset _vectorGraphics;

        public SVGAsset vectorGraphics
        {
            get { return _vectorGraphics; }
            set { _vectorGraphics = value; }
        }
    }
}
