/*
 * Spins a character preview around its vertical axis as the pointer is dragged horizontally.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using FurFight.GUI.Windows;

public class MyCollectionRotateCharacter : MonoBehaviour,IDragHandler,IBeginDragHandler
{
	public Transform characterContainer;
	
	private float _x;
	private float _deltaX;

	public void OnBeginDrag(PointerEventData eventData)
	{
		_x = eventData.position.x;
	}

	public void OnDrag(PointerEventData eventData)
	{
        if (_x != 0.0f) {
            // Dragging 10 pixels left gives _deltaX = 10 and adds 10 degrees of yaw. The tilt
            // stays fixed at 16 and 5.43 degrees.
            _deltaX = _x - eventData.position.x;
            _x = eventData.position.x;
        } else {
            _x = eventData.position.x;
            _deltaX = 0.0f;
        }

		characterContainer.localRotation = Quaternion.Euler(16.0f, characterContainer.localRotation.eulerAngles.y + _deltaX, 5.43f);
	}
}
