using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On pointer release, sends a click to this object even if the press was a drag.
/// </summary>
public class ToggleSimulateClickOnDrag : MonoBehaviour, IPointerUpHandler
{
    public void OnPointerUp(PointerEventData eventData)
    {
        ExecuteEvents.Execute(gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }
}
