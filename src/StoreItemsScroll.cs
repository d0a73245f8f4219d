/*
 * Moves a Scrollbar one step up or down over ten physics steps when its methods are called. Each
 * call sizes the step from the horizontal grid's child count and clamps the target to the 0 to 1
 * range.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Button))]
public class StoreItemsScroll : MonoBehaviour {

	public Scrollbar Target;
	public GameObject GridHorizontal;
	public Button TheOtherButton;

	/// <summary>
	/// This starting value is replaced on every Increment or Decrement call.
	/// </summary>
	private float Step = 0.0905f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Increment () {
		int itemsCount = GridHorizontal.transform.childCount;
		// With 9 children the step is 1/5 = 0.2, so five presses cover 0 to 1. With exactly 4
		// children the float division gives infinity, and the clamp jumps straight to the end.
		Step = 1.0f/(itemsCount - 4);
		float curVal = Target.value;
		float desiredVal = Target.value + Step;
		if (desiredVal > 1)
			desiredVal = 1;

		// Lerp slider bar
		StartCoroutine(smoothScroll (curVal,desiredVal));
	}


	public void Decrement () {
		int itemsCount = GridHorizontal.transform.childCount;
		Step = 1.0f/(itemsCount - 4);
		float curVal = Target.value;
		float desiredVal = Target.value - Step;
		if (desiredVal < 0)
			desiredVal = 0;
		
		// Lerp slider bar
		StartCoroutine(smoothScroll (curVal,desiredVal));
	}
		
	IEnumerator smoothScroll(float startValue, float endValue) 
	{

		for (int i = 0; i < 10; i++) {
			// Dividing by 9 makes the first step land on startValue and the tenth exactly on
			// endValue. Earlier runs are not stopped, so overlapping presses each keep writing
			// Target.value.
			Target.value = Mathf.Lerp(startValue, endValue,(i/9.0f));
			yield return new WaitForFixedUpdate();
		}
	}
}
