/*
 * Pops menu buttons into view by scaling them from zero to full size with a sine ease-out over a
 * quarter second, and also offers two standalone easing functions. HideButtons collapses the
 * buttons that AnimateButtons later grows, and both skip any button named ChangeButton.
 * AnimateSpecific does the same growth for a caller-supplied set of objects.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using FurFight.Framework.Helpers;


public class MenuButtonAnimation : MonoBehaviour
{
	private float _animationFrames = 16.0f;  
	private float _time = 0.25f;  
	
	public void HideButtons()
	{
		Button[] buttons = GetComponentsInChildren<Button>();
		foreach(Button button in buttons)
		{
			if(button.name != "ChangeButton")
			{
				button.transform.localScale = new Vector3(0, 0, 0);
			}
		}
	}
	
	public void AnimateButtons()
	{
		List<Button> elements = new List<Button>();
		Button[] buttons = GetComponentsInChildren<Button>();
		foreach(Button button in buttons)
		{
			if(button.name != "ChangeButton")
			{
				elements.Add(button);
			}
		}
		StartCoroutine(AnimateButtonsRoutine(elements));
	}

	public void AnimateSpecific(GameObject[] elements_temp)
	{
		List<GameObject> elements = new List<GameObject>();
		foreach(GameObject element in elements_temp)
		{
			elements.Add(element);
		}
		StartCoroutine(AnimateSpecificRoutine(elements));
	}

	private IEnumerator AnimateButtonsRoutine(List<Button> elements)
	{
		float factor = 0;

		float timer = 0;
		while(timer < _time)
		{
			timer += Time.deltaTime;
			// factor = sin(progress × π/2). At 0.125 s of 0.25 s it is sin(π/4) ≈ 0.71, so growth
			// is fast at first and slows near full size.
			factor = Mathf.Sin(timer / _time * Mathf.PI*0.5f);
			foreach(Button element in elements)
			{
				element.transform.localScale = new Vector3(factor, factor, factor);
			}
			yield return null;
		}
		// The last frame can overshoot _time, so the scale is set to exactly 1 afterwards.
		foreach(Button element in elements)
		{
			element.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	private IEnumerator AnimateSpecificRoutine(List<GameObject> elements)
	{
		
		float timer = 0;
		while(timer < _time)
		{
			timer += Time.deltaTime;
			float factor = Mathf.Sin(timer / _time * Mathf.PI*0.5f);
			foreach(GameObject element in elements)
			{
				element.transform.localScale = new Vector3(factor, factor, factor);
			}
			// Yielding 0 waits one frame, as null does above.
			yield return 0;
		}
		foreach(GameObject element in elements)
		{
			element.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	//t: current time, b: begInnIng value, c: change In value, d: duration
	public static float easeInOut(float t, float b , float c, float d) 
	{
		if (t== 0.0f) return b;
		// Time is normalised to 0..2 over d, and reaching exactly 2 returns b + c. The first half
		// oscillates around b with amplitude rising as 2^(10(t−1)). The second half oscillates
		// around b + c with amplitude decaying as 2^(−10(t−1)).
		if ((t /= d / 2) == 2) return b + c;
		float a = d * (.9f / 2);
		float p = a;
		float s = p / 4;
		if (t < 1) return -.5f * (c * Mathf.Pow(2, 10 * (t -= 1)) * Mathf.Sin((t * d - s) * (2 * Mathf.PI) / p)) + b;
		return c * Mathf.Pow(2, -10 * (t -= 1)) * Mathf.Sin((t * d - s) * (2 * Mathf.PI) / p) * .5f + c + b;
	}
	
	//t: current time, b: begInnIng value, c: change In value, d: duration a:amplitude, p:period
	public static float easeOut (float t, float b, float c, float d, float a, float p)
	{
		if(t == 0) return b;  if ((t /= d) == 1) return b + c; 
		float s;
		// An amplitude a below |c| is raised to c with a quarter-period phase. Otherwise the phase
		// s is chosen from asin(c / a).
		if (a < Mathf.Abs(c)) { a = c; s = p / 4; }
		else  s = p / (2 * Mathf.PI) * Mathf.Asin (c / a);
		// Oscillates around b + c with amplitude decaying as 2^(−10t). The early returns make t =
		// 0 give b and t = d give b + c.
		return a * Mathf.Pow(2, -10 * t) * Mathf.Sin((t * d - s) * (2 * Mathf.PI) / p) + c + b;
	}
}
