using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base vertical list that snaps the panel to the element nearest panelCenter and, if isInfinite is
/// set, moves far elements to the opposite end. Subclasses fill panelElements.
/// </summary>
public class VerticalScrollRect : MonoBehaviour {
	
	public bool isInfinite;
	public bool isSnap;

	
	public RectTransform panel; //to hold the scroll panel
	public List<RectTransform> panelElements;
	public RectTransform panelCenter;

	public int elementHeight;	//what are the upper and lower bound when element gets switch to 
								//opposite. It equals element height*0.5
	
	public RectTransform elementPrefab;
	
	protected float[] elementsDistance;
	protected float[] elementsDistanceReposition;
	protected bool isDragging = false;
	protected int closestElementId;
	protected int elementsLength;
	
	
	// Use this for initialization
	void Start ()
	{
		elementsLength = panelElements.Count;
		elementsDistance = new float[elementsLength];
		elementsDistanceReposition = new float[elementsLength];
		// With fewer than two elements, elementHeight keeps its inspector value.
		if (elementsLength > 1) {
			elementHeight = (int)Mathf.Abs(panelElements[1].anchoredPosition.y - panelElements[0].anchoredPosition.y);
		}
	}
	
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// With an empty list there is nothing to wrap or snap to, and indexing would fail.
		if (panelElements.Count == 0)
			return;
		
		//get distance of the panel element from center viewport in order to determine
		//which element is the closest to the center
		for ( int i = 0; i < panelElements.Count; i++) {
			//calculate distance
			elementsDistanceReposition[i] = panelCenter.position.y - panelElements[i].position.y;
			elementsDistance[i] = Mathf.Abs(elementsDistanceReposition[i]);
			//if element goes off screen and goes too far, make it go to the other end of the scrollable area
			if (isInfinite) {
				// Beyond 400 from the center, an element jumps a full loop. With 6 elements 220
				// apart, that is 1320.
				if (elementsDistanceReposition[i] > 400) {
					float curX = panelElements [i].anchoredPosition.x;
					float curY = panelElements [i].anchoredPosition.y;
					Vector2 newPosition = new Vector2 (curX, curY + elementsLength * elementHeight);
					panelElements [i].anchoredPosition = newPosition;
				}
				if (elementsDistanceReposition[i] < -400) {
					float curX = panelElements [i].anchoredPosition.x;
					float curY = panelElements [i].anchoredPosition.y;
					Vector2 newPosition = new Vector2 (curX, curY - elementsLength * elementHeight);
					panelElements [i].anchoredPosition = newPosition;
				}
			}
			
		}
		//find the element closest to the viewport center and make it the content's target
		float winner = float.MaxValue;
		closestElementId = -1;
		for ( int i = 0; i < panelElements.Count; i++) {
			if (elementsDistance[i] < winner) {
				winner = elementsDistance[i];
				closestElementId = i; //associate panel with index in the for loop
			}
		}
		
		// Snapping pauses while the user drags.
		if (!isDragging) {
			LerpToElement(-panelElements[closestElementId].anchoredPosition.y);
		}
	}
	
	void LerpToElement(float positionY) {
		// Each frame closes 20*deltaTime of the remaining gap, about a third at 60 fps.
		float y = Mathf.Lerp(panel.anchoredPosition.y, positionY, Time.deltaTime * 20);
		Vector2 newPosition = new Vector2(panel.anchoredPosition.x, y);
		panel.anchoredPosition = newPosition;
	}
	
	public void StartDrag() 
	{
		isDragging = true;
	}
	
	public void EndDrag() 
	{
		isDragging = false;
		if (!isInfinite) {
			// On a finite list, releasing after pulling the panel more than 100 down rebuilds the
			// list.
			if (panel.anchoredPosition.y < -100) {
				UpdateScrollList ();
			}
		}
	}
	
	public int GetSelectedElementId() 
	{
		return closestElementId;
	}
	
	/// <summary>
	/// Destroy only takes effect at the end of the frame. The list and arrays are replaced right
	/// away, so LateUpdate sees no elements.
	/// </summary>
	public virtual void ResetScrollRect() {
		for (int i = 0; i < panelElements.Count; i++) {
			Destroy(panelElements[i].gameObject);
		}
		
		panelElements = new List<RectTransform>();
		elementsDistance = new float[0];
		elementsDistanceReposition = new float[0];
	}
	
	/// <summary>
	/// The base only logs; subclasses override it to rebuild their elements.
	/// </summary>
	public virtual void UpdateScrollList() {
		Debug.Log("update scroll list");
	}
}
