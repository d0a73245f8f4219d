// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic: a UI element's color and material, kept as state.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material defaultMaterial;
        private Color colorValue = Color.white;
        private Material materialValue;

        public virtual Color color
        {
            get { return colorValue; }
            set { colorValue = value; }
        }

        // Unset, every Graphic shares one default material (as Unity's default UI material is shared).
        public virtual Material material
        {
            get
            {
                if (materialValue != null) return materialValue;
                if (defaultMaterial == null) defaultMaterial = Resources.Load<Material>("Default UI Material");
                return defaultMaterial;
            }
            set { materialValue = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // The tint a cross-fade sets on the rendered element; it multiplies `color` and does not change it.
        internal Color tint { get; private set; } = Color.white;

        // Applied at once: headless, there are no frames to spread a fade over.
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            tint = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, tint.a);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
