// Stand-in for Unity's UnityEngine.UI.ScrollRect: the content holder, and a scroll position that drags move.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        private RectTransform contentValue;
        private Vector2 position = new Vector2(0f, 1f);
        private ScrollRectEvent onValueChangedEvent = new ScrollRectEvent();

        public RectTransform content
        {
            get { return contentValue; }
            set { contentValue = value; }
        }

        public ScrollRectEvent onValueChanged => onValueChangedEvent;

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnEndDrag(PointerEventData eventData) { }

        // Dragging the content by one screen moves the normalized position (0..1 per axis, top-left = (0, 1))
        // across the whole range, against the drag; each move raises onValueChanged.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive()) return;
            var moved = new Vector2(
                Mathf.Clamp01(position.x - eventData.delta.x / Mathf.Max(1f, Screen.width)),
                Mathf.Clamp01(position.y - eventData.delta.y / Mathf.Max(1f, Screen.height)));
            if (moved == position) return;
            position = moved;
            onValueChanged.Invoke(position);
        }
    }
}
