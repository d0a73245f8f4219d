/*
 * Plays a configurable set of UI transition effects, each as its own coroutine: flash, alpha fade,
 * scale, bounce, slide and child text fade. Enabling the object resets its anchored position and
 * runs the effects as a fade in. FadeOut runs them in reverse and then deactivates the object.
 * Every running coroutine reads the shared _fadeIn and duration fields each frame, so changing
 * them mid-animation also changes effects already started.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
	public Transform affectedObject;
	public bool enableWhiteFlash;
	public bool enableOpacityFade;
	public bool enableScale;
	public bool enableBouncyScale;
	public bool enableSlide;
	public bool enableTextChildrenFade;
	public float slideAngle;
	
	private bool _fadeIn = true;
	private float duration = 0.34f;
	private Vector3 defaultPosition;
	Image image;
	
	
	void Awake ()
	{
		// Without an assigned target, the component affects its own object; the Image is read from
		// the target and may be absent.
		if (affectedObject == null)
		{
			affectedObject = this.transform;
		}
		image = affectedObject.gameObject.GetComponent<Image>();
		// Captured once so that OnEnable can undo any offset left by a previous slide-out.
		defaultPosition = this.GetComponent<RectTransform>().anchoredPosition;
		
	}
	
	void OnEnable ()
	{
		GetComponent<RectTransform>().anchoredPosition = defaultPosition;
		FadeIn();
	}
	
	/// <summary>
	/// Stores direction, switches and slide angle for the next FadeEffect; nothing starts until
	/// FadeIn or FadeOut is called.
	/// </summary>
	public void SetValues (bool fadeIn, bool enableWhiteFlash, bool enableOpacityFade, bool enableScale, bool enableSlide, bool enableTextChildrenFade, float slideAngle)
	{
		_fadeIn = fadeIn;
		this.enableWhiteFlash = enableWhiteFlash;
		this.enableOpacityFade = enableOpacityFade;
		this.enableScale = enableScale;
		this.enableSlide = enableSlide;
		this.slideAngle = slideAngle;
		
		
	}
	
	public void FadeIn (float duration)
	{
		// The new duration is kept, and later calls without a duration use it too.
		this.duration = duration;
		FadeIn();
	}
	
	public void FadeIn ()
	{
		_fadeIn = true;
		FadeEffect();
	}
	
	public void FadeOut (float duration)
	{
		this.duration = duration;
		FadeOut();
	}
	
	public void FadeOut ()
	{
		_fadeIn = false;
		FadeEffect();
		// The object is deactivated 0.2 s after duration, once the reverse effects have had time
		// to run.
		StartCoroutine("DeactivateAfterDuration");
	}
	
	private void FadeEffect()
	{
		if (enableWhiteFlash)
		{
			// Coroutines are started by method name, so renaming an effect method breaks the call
			// that starts it.
			StartCoroutine("WhiteFlash");
		}
		if (enableOpacityFade)
		{
			StartCoroutine("OpacityFade");
		}
		if (enableScale)
		{
			StartCoroutine("Scale", true);
		}
		if (enableBouncyScale)
		{
			StartCoroutine("BouncyScale", true);
		}
		if (enableSlide)
		{
			StartCoroutine("Slide", slideAngle);
		}
		if (enableTextChildrenFade)
		{
			StartCoroutine("TextChildrenFade");
		}
	}
	
	private IEnumerator WhiteFlash ()
	{
		float timer = 0;
		
		while (timer < duration)
		{
			timer += Time.deltaTime;
			if (_fadeIn)
			{
				// On fade in, the flash runs from 1.1 down toward 0.1 and is then set to 0. On
				// fade out it rises from 0 to about 1 and stays there.
				image.material.SetFloat ("_FlashAmount", 1.1f-timer/duration);
			}
			else
			{
				image.material.SetFloat ("_FlashAmount", timer/duration);
			}
			yield return null;
		}
		
		if (_fadeIn)
		{
			image.material.SetFloat ("_FlashAmount", 0);
		}
	}
	
	private IEnumerator OpacityFade()
	{
		float timer = 0;
		// The colour is white with a changing alpha, so any tint on the Image is replaced by
		// white; halfway through a 0.34 s fade, alpha is 0.5.
		Color color = new Color (1, 1, 1, 1);
		
		while (timer < duration)
		{
			timer += Time.deltaTime;
			if (_fadeIn)
			{
				color.a = timer / duration;
			}
			else
			{
				color.a = 1 - timer / duration;
			}
			if (image != null)
			{
				image.color = color;
			}
			yield return null;
		}
		// Snaps to the exact end value because the last frame usually overshoots duration.
		if (_fadeIn)
		{
			color.a = 1f;
		}
		else
		{
			color.a = 0f;
		}
		if (image != null)
		{
			image.color = color;
		}
	}
	
	private IEnumerator Scale (bool startBig)
	{
		float timer = 0f;
		float amount = 0f;
		Color color = new Color (1, 1, 1, 1);
		
		while (timer < duration)
		{
			timer += Time.deltaTime;
			amount = timer / duration;
			
			if (startBig)
			{
				// Shrinks from 1.15 to 1, so at amount 0.5 the scale is 1.075; this applies to
				// this transform, not to affectedObject.
				transform.localScale = new Vector3 (1.15f - 0.15f*amount, 1.15f - 0.15f*amount, 1f);
			}
			else
			{
				transform.localScale = new Vector3 (1f + 0.15f*amount, 1f + 0.15f*amount, 1f);
			}
			yield return null;
		}
		transform.localScale = new Vector3 (1f, 1f, 1f);
	}
	
	private IEnumerator BouncyScale (bool startBig)
	{
		float timer = 0f;
		float amount = 0f;
		// The bounce lasts ten times duration, which is 3.4 s with the default 0.34.
		float bounceDuration = duration*10;
		
		while (timer < bounceDuration)
		{
			timer += Time.deltaTime;
			
			amount = Mathf.Sin(timer*8f)/(timer/bounceDuration);
			// A sine at 8 rad/s whose amplitude falls from 2.5 toward 0.5/1.2, about 0.42. With
			// the default duration, at timer 0.2 s it gives about 1.93, a scale near 2.93.
			amount = Mathf.Sin(timer*8f)/2f/(timer/bounceDuration + 0.2f);
			
			if (startBig)
			{
				transform.localScale = new Vector3 (1f + amount, 1f + amount, 1f);
			}
			else
			{
				transform.localScale = new Vector3 (1f + 0.15f*amount, 1f + 0.15f*amount, 1f);
			}
			yield return null;
		}
		transform.localScale = new Vector3 (1f, 1f, 1f);
	}
	
	private IEnumerator Slide (float angle)
	{
		float timer = 0f;
		float amount = 70;
		RectTransform rt = this.GetComponent<RectTransform>();
		Vector3 defaultPosition = rt.anchoredPosition;
		float radianAngle = angle * Mathf.Deg2Rad;
		// An angle of 0 gives (0, 1), so the offset start lies 100 units below the rest position;
		// an angle of 90 puts it 100 units to the left.
		Vector2 stepVector = new Vector3(Mathf.Sin(radianAngle), Mathf.Cos(radianAngle));
		
		Vector3 startPosition = rt.anchoredPosition - stepVector * 100f;
		
		while (timer < duration)
		{
			timer += Time.deltaTime;
			
			if (_fadeIn)
			{
				// The sine curve eases out: when timer is at half the duration, the move is about
				// 71% done.
				rt.anchoredPosition = Vector3.Lerp(startPosition, defaultPosition, Mathf.Sin(timer/duration * Mathf.PI * 0.5f));
			}
			else
			{
				rt.anchoredPosition = Vector3.Lerp(defaultPosition, startPosition, Mathf.Sin(timer/duration * Mathf.PI * 0.5f));
			}
			
			yield return null;
		}
		
		// After a slide-out the position is put back at rest, so the next enable starts from
		// there.
		this.GetComponent<RectTransform>().anchoredPosition = new Vector3(defaultPosition.x, defaultPosition.y, defaultPosition.z);
	}
	
	private IEnumerator TextChildrenFade ()
	{
		float timer = 0;
		Color color = new Color (1, 1, 1, 1);
		Text[] textChildren = new Text[transform.childCount];
		
		for (int i = 0; i < textChildren.Length; i++)
		{
			// Each direct child is expected to carry a Text component; only its alpha changes and
			// its colour is kept.
			textChildren[i] = transform.GetChild(i).GetComponent<Text>();
		}
		
		while (timer < duration)
		{
			timer += Time.deltaTime;
			if (_fadeIn)
			{
				color.a = timer / duration;
			}
			else
			{
				color.a = 1 - timer / duration;
			}
			for (int i = 0; i < textChildren.Length; i++)
			{
				textChildren[i].color = new Color (textChildren[i].color.r, textChildren[i].color.g, textChildren[i].color.b, color.a);
			}
			yield return null;
		}
		if (_fadeIn)
		{
			color.a = 1f;
		}
		else
		{
			color.a = 0f;
		}
		for (int i = 0; i < textChildren.Length; i++)
		{
			textChildren[i].color = new Color (textChildren[i].color.r, textChildren[i].color.g, textChildren[i].color.b, color.a);
		}
	}
	
	/// <summary>
	/// Only the alpha of the passed colour is used, as scratch space for the current alpha.
	/// </summary>
	private IEnumerator TextChildrenFade (Color color)
	{
		float timer = 0;
		Text[] textChildren = new Text[transform.childCount];
		
		for (int i = 0; i < textChildren.Length; i++)
		{
			textChildren[i] = transform.GetChild(i).GetComponent<Text>();
		}
		
		while (timer < duration)
		{
			timer += Time.deltaTime;
			if (_fadeIn)
			{
				color.a = timer / duration;
			}
			else
			{
				color.a = 1 - timer / duration;
			}
			for (int i = 0; i < textChildren.Length; i++)
			{
				textChildren[i].color = new Color (textChildren[i].color.r, textChildren[i].color.g, textChildren[i].color.b, color.a);
			}
			yield return null;
		}
		if (_fadeIn)
		{
			color.a = 1f;
		}
		else
		{
			color.a = 0f;
		}
		for (int i = 0; i < textChildren.Length; i++)
		{
			textChildren[i].color = new Color (textChildren[i].color.r, textChildren[i].color.g, textChildren[i].color.b, color.a);
		}
	}
	
	private IEnumerator DeactivateAfterDuration ()
	{
		float timer = 0;
		// The extra 0.2 s lets effects that last duration finish. Deactivating stops every
		// coroutine still running here, including a BouncyScale that lasts ten times longer.
		float deactivateDuration = this.duration + 0.2f;
		
		while (timer < deactivateDuration)
		{
			timer += Time.deltaTime;
			yield return null;
		}
		this.gameObject.SetActive(false);
	}
}
