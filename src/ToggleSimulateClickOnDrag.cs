using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On pointer release, sends a click to this object when the press turned into a drag, which
/// gets no click of its own; a plain tap keeps its one normal click.
/// </summary>
public class ToggleSimulateClickOnDrag : MonoBehaviour, IPointerUpHandler
{
    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.dragging)
            ExecuteEvents.Execute(gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }
}
