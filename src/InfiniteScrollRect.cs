using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Horizontal carousel that moves far elements to the opposite end and snaps the panel to the
/// element nearest panelCenter.
/// </summary>
public class InfiniteScrollRect : MonoBehaviour {
	
	public RectTransform panel; //to hold the scroll panel
	public RectTransform[] panelElements;
	public RectTransform panelCenter;
	public bool isResizing;
	
	private RectTransform[] cardImages;
	private float[] elementsDistance;
	private float[] elementsDistanceReposition;
	private bool isDragging = false;
	private int elementWidth;
	private int closestElementId;
	private int elementsLength;
	private float posX;
	private float screenRatio;
	private float swicthPosX;
	private bool moveByButton;


	// Use this for initialization
	void Start ()
	{
		// Start needs at least two panelElements, because spacing comes from the first two. Each
		// element's first child is used as its card image.
		elementsLength = panelElements.Length;
		elementsDistance = new float[elementsLength];
		elementsDistanceReposition = new float[elementsLength];
		elementWidth = (int)Mathf.Abs(panelElements[1].anchoredPosition.x - panelElements[0].anchoredPosition.x);
		cardImages = new RectTransform[panelElements.Length];
		// With a 1468-pixel-wide screen, screenRatio is 2, so an element wraps once it is more
		// than 800 from panelCenter along x.
		screenRatio = Screen.width/734.0f;
		swicthPosX = 400*screenRatio;
		
		int iter = 0;
		foreach (RectTransform el in panelElements) {
			cardImages[iter] = (RectTransform) el.transform.GetChild(0);
			iter++;
		}
	}
	
	
	// Update is called once per frame
	void LateUpdate ()
	{
		//get distance of the panel element from the viewport center in order to determine
		//which element is the closest to the viewport
		for ( int i = 0; i < panelElements.Length; i++) {
			//calculate distance
			elementsDistanceReposition[i] = panelCenter.position.x - panelElements[i].position.x;
			// The signed value is positive when the element is left of the center. Its absolute
			// value is used to pick the closest element.
			elementsDistance[i] = Mathf.Abs(elementsDistanceReposition[i]);
			//if element goes off screen and goes too far, make it go to the other end of the scrollable area
			
			if (elementsDistanceReposition[i] > swicthPosX) {
				float curX = panelElements[i].anchoredPosition.x;
				float curY = panelElements[i].anchoredPosition.y;
				// Shifts the element by one full loop. For example, 5 elements spaced 200 apart
				// move 1000.
				Vector2 newPosition = new Vector2(curX + elementsLength * elementWidth, curY);
				panelElements[i].anchoredPosition = newPosition;
			} else if (elementsDistanceReposition[i] < -swicthPosX) {
				float curX = panelElements[i].anchoredPosition.x;
				float curY = panelElements[i].anchoredPosition.y;
				Vector2 newPosition = new Vector2(curX - elementsLength * elementWidth, curY);
				panelElements[i].anchoredPosition = newPosition;
			} else {
				// Inside the band, cards get a half-distance offset, a scale that shrinks with the
				// square of the distance, and a fade. At ratio 1 and distance 100, the scale is 1
				// - 10000*0.00001 = 0.9 and alpha is about 0.96.
				cardImages[i].transform.localPosition = new Vector3((elementsDistanceReposition[i])*0.5f/screenRatio, cardImages[i].transform.localPosition.y, cardImages[i].transform.localPosition.z);
				panelElements[i].transform.localScale = new Vector2(1.0f - elementsDistanceReposition[i]*elementsDistanceReposition[i]*0.00001f / (screenRatio*screenRatio) , 1f - elementsDistanceReposition[i]*elementsDistanceReposition[i]*0.00001f / (screenRatio*screenRatio));
				float alpha = 1.1f - (Mathf.Abs(elementsDistanceReposition[i]))/700/screenRatio;
				cardImages[i].GetComponent<Image>().color = new Color(alpha, alpha, alpha, alpha + 0.3f);
				cardImages[i].GetComponent<Image>().color = new Color(alpha +0.2f, alpha + 0.1f, alpha, alpha + 0.3f);
				// Past 165*screenRatio, alpha drops a further 0.01 per unit, so a card 100 beyond
				// that point loses 1.0 of alpha.
				if (elementsDistanceReposition[i] < -165*screenRatio) {
					float addAlpha = alpha + 0.3f + (elementsDistanceReposition[i] + 165*screenRatio) * 0.01f;
					cardImages[i].GetComponent<Image>().color = new Color(alpha +0.2f, alpha + 0.1f, alpha, addAlpha);
				} else if (elementsDistanceReposition[i] > 165*screenRatio) {
					float addAlpha = alpha + 0.3f - (elementsDistanceReposition[i] - 165*screenRatio) * 0.01f;
					cardImages[i].GetComponent<Image>().color = new Color(alpha +0.2f, alpha + 0.1f, alpha, addAlpha);
				}
			}
			
		}
		//find the element closest to the viewport center and make it the content's target
		float winner = float.MaxValue;
		closestElementId = -1;
		for ( int i = 0; i < panelElements.Length; i++) {
			if (elementsDistance[i] < winner) {
				winner = elementsDistance[i];
				closestElementId = i; //associate panel with index in the for loop
			}
		}
		
		// Snapping pauses during a drag or a button move, so the lerp doesn't fight either one.
		if (!isDragging && !moveByButton) {
			LerpToElement(-panelElements[closestElementId].anchoredPosition.x);
		}
	}
	
	void LerpToElement(float positionX) 
	{
		// Each frame closes 20*deltaTime of the remaining gap, about a third at 60 fps, which
		// eases toward the target.
		float newX = Mathf.Lerp(panel.anchoredPosition.x, positionX, Time.deltaTime * 20);
		Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);
		panel.anchoredPosition = newPosition;
	}

	/// <summary>
	/// Moves the panel by posX in ten equal steps, one per physics step, then hands control back to
	/// snapping. A new button move stops one still running.
	/// </summary>
	IEnumerator lerpToPosition(float posX)
	{
		float newX = panel.anchoredPosition.x;
		for (int i = 0; i < 10; i++)
		{
			newX = newX + posX/10;
			Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);
			panel.anchoredPosition = newPosition;
			yield return new WaitForFixedUpdate();
		}
		moveByButton = false;
	}
	
	public void StartDrag() 
	{
		isDragging = true;
	}
	public void EndDrag() 
	{
		isDragging = false;
	}
	
	public void MoveToRightElement() 
	{
		moveByButton = true;
		StopAllCoroutines();
		StartCoroutine(lerpToPosition (-400));
	}
	
	public void MoveToLeftElement() 
	{
		moveByButton = true;
		StopAllCoroutines();
		StartCoroutine(lerpToPosition (400));
	}
	
	
	/// <summary>
	/// Index into panelElements, recomputed every LateUpdate.
	/// </summary>
	public int GetSelectedElementId() 
	{
		return closestElementId;
	}
	
}
