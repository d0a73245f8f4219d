// Host-facing helper (not a Unity type): a player's taps, drags and typing, sent through ExecuteEvents as a touch would.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class Pointer
    {
        // The object the host marks the pointer as over; EventSystem.IsPointerOverGameObject() reads it.
        public static GameObject Over { get; set; }

        // A tap on go: pointer down to the first handler from go up its parents, pointer up to the pressed
        // object, then a click if that object is also go's click handler. Inactive objects get nothing.
        // Returns whether a click was delivered.
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var previous = Over;
            Over = go;
            try
            {
                var data = NewEvent();
                var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
                var press = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? clickHandler;
                data.pointerPress = press;
                if (press == null) return false;
                ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
                return press == clickHandler && ExecuteEvents.Execute(press, data, ExecuteEvents.pointerClickHandler);
            }
            finally
            {
                Over = previous;
            }
        }

        // A drag from the screen centre by delta, in `steps` equal moves: press, begin drag, drags, release,
        // end drag, delivered to the first drag handler from go up its parents. No click follows a drag.
        // Returns whether a drag handler was found.
        public static bool Drag(GameObject go, Vector2 delta, int steps = 1)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var previous = Over;
            Over = go;
            try
            {
                var data = NewEvent();
                var press = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
                var dragTarget = ExecuteEvents.GetEventHandler<IDragHandler>(go);
                data.pointerPress = press;
                data.pointerDrag = dragTarget;
                if (dragTarget != null)
                {
                    // Once the drag starts, a press on another object is released.
                    if (press != null && press != dragTarget)
                    {
                        ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
                        press = data.pointerPress = null;
                    }
                    ExecuteEvents.Execute(dragTarget, data, ExecuteEvents.beginDragHandler);
                    data.dragging = true;
                    steps = steps < 1 ? 1 : steps;
                    for (int i = 0; i < steps; i++)
                    {
                        data.delta = delta / steps;
                        data.position += data.delta;
                        ExecuteEvents.Execute(dragTarget, data, ExecuteEvents.dragHandler);
                    }
                }
                if (press != null) ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
                if (dragTarget != null)
                {
                    data.dragging = false;
                    ExecuteEvents.Execute(dragTarget, data, ExecuteEvents.endDragHandler);
                }
                return dragTarget != null;
            }
            finally
            {
                Over = previous;
            }
        }

        // Typing into an active, interactable field: sets the text (onValueChanged on change), then onEndEdit.
        public static bool Type(InputField field, string text)
        {
            if (field == null || !field.IsActive() || !field.interactable) return false;
            field.text = text;
            field.onEndEdit.Invoke(field.text);
            return true;
        }

        // Picking option `index` of an active, interactable dropdown's list (onValueChanged on change).
        public static bool Choose(Dropdown dropdown, int index)
        {
            if (dropdown == null || !dropdown.IsActive() || !dropdown.interactable) return false;
            dropdown.value = index;
            return true;
        }

        private static PointerEventData NewEvent()
        {
            var data = new PointerEventData(EventSystem.current);
            data.position = data.pressPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
            data.button = PointerEventData.InputButton.Left;
            return data;
        }
    }
}
