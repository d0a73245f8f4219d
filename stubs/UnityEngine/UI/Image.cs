// Stand-in for Unity's UnityEngine.UI.Image and RawImage: the sprite and fill amount an image shows.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private float fillAmountValue = 1f;

        public Sprite sprite { get; set; }

        // Kept within 0..1.
        public float fillAmount
        {
            get { return fillAmountValue; }
            set { fillAmountValue = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
    }
}
