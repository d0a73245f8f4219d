// Stand-in for Unity's UnityEngine.UI.Selectable: interactable state, colors, and the state transitions pointer presses cause.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

        private bool interactableValue = true;
        private bool pressed;
        private Graphic targetGraphicValue;

        public ColorBlock colors { get; set; } = ColorBlock.Default;

        public Transition transition { get; set; } = Transition.ColorTint;

        // Unset, it is the Graphic on the same object (what the editor assigns when the component is added).
        public Graphic targetGraphic
        {
            get
            {
                if (targetGraphicValue == null && this != null) targetGraphicValue = GetComponent<Graphic>();
                return targetGraphicValue;
            }
            set { targetGraphicValue = value; }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { targetGraphic = value; }
        }

        public bool interactable
        {
            get { return interactableValue; }
            set
            {
                if (interactableValue == value) return;
                interactableValue = value;
                if (!value) pressed = false;
                DoStateTransition(CurrentState, false);
            }
        }

        private SelectionState CurrentState
        {
            // There is never a Highlighted state: this stub handles no pointer enter or exit,
            // unlike Unity's Selectable, which highlights on hover.
            get { return !interactableValue ? SelectionState.Disabled : pressed ? SelectionState.Pressed : SelectionState.Normal; }
        }

        protected override void OnEnable()
        {
            DoStateTransition(CurrentState, true);
        }

        protected override void OnDisable()
        {
            pressed = false;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !interactableValue) return;
            pressed = true;
            DoStateTransition(CurrentState, false);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !pressed) return;
            pressed = false;
            DoStateTransition(CurrentState, false);
        }

        // Tints the target graphic with the state's color (at once; see Graphic.CrossFadeColor).
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            // Only ColorTint does anything here; SpriteSwap and Animation leave the graphic
            // unchanged, whereas Unity swaps sprites or fires animator triggers.
            if (transition != Transition.ColorTint || targetGraphic == null) return;
            var block = colors;
            var color = state == SelectionState.Disabled ? block.disabledColor
                : state == SelectionState.Pressed ? block.pressedColor
                : state == SelectionState.Highlighted ? block.highlightedColor : block.normalColor;
            targetGraphic.CrossFadeColor(color * block.colorMultiplier, instant ? 0f : block.fadeDuration, true, true);
        }
    }
}
