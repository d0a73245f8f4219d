// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData and PointerEventData: plain data passed to handlers.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Plain property bags; the base constructor ignores its event system argument.
    /// </summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
    }
}
