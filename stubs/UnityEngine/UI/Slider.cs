// Stand-in for Unity's UnityEngine.UI.Slider and Scrollbar: a value within 0..1.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float valueAmount;

        // Kept within the slider's 0..1 range.
        public virtual float value
        {
            get { return valueAmount; }
            set { valueAmount = Mathf.Clamp01(value); }
        }
    }

    public class Scrollbar : Selectable
    {
        private float valueAmount;

        // The scroll position, kept within 0..1.
        public float value
        {
            get { return valueAmount; }
            set { valueAmount = Mathf.Clamp01(value); }
        }
    }
}
