// Stand-in for Unity's UnityEngine.RectTransform: a UI transform keeping anchors, pivot and size as data.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        private Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        private Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        private Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        private RectTransform()
        {
        }

        public Vector2 anchorMin { get => anchorMinValue; set => anchorMinValue = value; }
        public Vector2 anchorMax { get => anchorMaxValue; set => anchorMaxValue = value; }
        public Vector2 pivot { get => pivotValue; set => pivotValue = value; }
        public Vector2 sizeDelta { get => sizeDeltaValue; set => sizeDeltaValue = value; }

        /// <summary>Position relative to the anchors; kept as the x/y of localPosition.</summary>
        public Vector2 anchoredPosition
        {
            // Here anchoredPosition and localPosition share x and y. In Unity, localPosition also
            // includes the offset of the anchor reference point from the parent's pivot, so the
            // two differ unless that offset is zero.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDeltaValue, pivotValue);
            set
            {
                Vector2 d = value - offsetMin;
                sizeDeltaValue -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivotValue);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDeltaValue, Vector2.one - pivotValue);
            set
            {
                Vector2 d = value - offsetMax;
                sizeDeltaValue += d;
                anchoredPosition += Vector2.Scale(d, pivotValue);
            }
        }

        /// <summary>The rectangle in local space: sizeDelta plus the stretched part of the parent's size.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDeltaValue;
                if (parentTf is RectTransform p)
                {
                    size += Vector2.Scale(p.rect.size, anchorMaxValue - anchorMinValue);
                }
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r)
            {
                anchorMinValue = r.anchorMinValue;
                anchorMaxValue = r.anchorMaxValue;
                pivotValue = r.pivotValue;
                sizeDeltaValue = r.sizeDeltaValue;
            }
        }
    }
}
